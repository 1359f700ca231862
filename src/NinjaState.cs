// Clip indices of NinjaAnimation (stand 0, jump 1, attack 2, hit 3, die 4).
public class NinjaState
{
	public const int jump = 1;
	public const int attack = 2;
	public const int hit = 3;
}
