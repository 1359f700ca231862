// Same numbers as GameObjectType's gem and gold: a world tour reward casts one into the other.
public enum RewardType
{
	gem = 4,
	gold = 5,
}
