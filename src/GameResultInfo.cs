// What GamePlayManager hands to the result popup at the end of a match.
public struct GameResultInfo
{
	public int result;
	public RewardType rewardType;
	public int rewardAmount;
	public string chestGoods;
	public int chestNo;
	public int chestAmount;
	public int cardType;
	public int cardNo;
	public int cardAmount;
	public int currentAmount;
	public bool newCardAccuire;
	public int characterNo;
	public bool rankData;
	public int rankScore;
	public bool recording;
}
