public enum GameObjectType
{
	none = 0,
	character = 1,
	weapon = 2,
	skill = 3,
	gem = 4,
	gold = 5,
	chest = 6,
	new_character = 7,
	removeAds = 8,
}
