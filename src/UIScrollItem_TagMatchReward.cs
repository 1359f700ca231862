/*
 * Shows one tag-match reward row: the reward goods, a localized name, the chest count and the gold
 * amount, all taken from the table row passed to InitItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollItem_TagMatchReward : MonoBehaviour
{
	[SerializeField]
	private Text rewardName;
	[SerializeField]
	private GameObject Goods;
	[SerializeField]
	private Text rewardChestAmount;
	[SerializeField]
	private Text rewardGold;
	
	/// <summary>
	/// Stored by InitItem but not read again in this class.
	/// </summary>
	private TableTagMatchRewardInfo info;

	void Start()
	{

	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void InitItem(TableTagMatchRewardInfo info)
	{
		this.info = info;
		MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, info.Goods);
		// Falls back to the text "no data" when the name has no localized word for the current
		// language.
		LanguageInfo result = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if(result != null)
		{
			rewardName.text = result.Text;
			rewardName.fontSize = result.FontSize;
		}
		else
			rewardName.text = "no data";
		// The chest amount is printed with an "x" prefix, so 3 shows as "x3".
		rewardChestAmount.text = "x"+info.RewardChestAmount.ToString();
		rewardGold.text = info.RewardGold.ToString();
	}

	public void RefreshItem()
	{

	}
}
