/*
 * Displays one daily step mission row inside the daily mission popup and handles claiming its
 * reward. SetInfo stores the owning popup, the row index and the mission number. It then looks up
 * the table entry and shows either the claimed state with a wait timer, or the reward, description
 * and progress. OnClaim reuses the stored values to mark the mission finished, credit gold or gem,
 * switch the row to its waiting state and notify the main UI, so SetInfo must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMissionInfo : MonoBehaviour
{
	[SerializeField]
	private GameObject Enable;

	[SerializeField]
	private GameObject ButtonClaim;

	[SerializeField]
	private GameObject Progress;

	[SerializeField]
	private Text Desc;

    [SerializeField]
    private Image RewardType;

    [SerializeField]
    private Text RewardAmount;

    [SerializeField]
    private Text ProgressText;

    [SerializeField]
    private Image ProgressGuage;

    [SerializeField]
	private GameObject Disable;

	[SerializeField]
	private Text WaitTime;

	/// <summary>
	/// These fields are set in SetInfo. missionIndex is the row position passed to
	/// finishStepMission, while missionNo keys DailyStepMissionList.
	/// </summary>
	private UIPopup_DailyMission parent;
	private int missionIndex;
	private int missionNo;
	void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}

    public void SetInfo(UIPopup_DailyMission popupBase, int idx, UserMissionRecord missionInfo)
    {
		parent = popupBase;
		missionIndex = idx;
		missionNo = missionInfo.MissionNo;
		
		var stepMission = MonoBehaviourSingleton<TableManager>.instance.DailyStepMissionList[missionInfo.MissionNo];

		int nowValue = missionInfo.MissionRecord;
		int FinalValue = stepMission.SuccessCondition;

		if (missionInfo.State == 1)	//이미 보상수령완료
		{
			Enable.SetActive(false);
			Disable.SetActive(true);
			parent.StartWait(WaitTime);
		}
		else
		{
			// Only gem and gold choose an icon; any other item type keeps the sprite already on
			// the Image.
			if (stepMission.ItemType == GameObjectType.gem)
			{
                this.RewardType.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
            }
			else if(stepMission.ItemType == GameObjectType.gold)
            {
                this.RewardType.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
            }

			Enable.SetActive(true);
			Disable.SetActive(false);

			RewardAmount.text = stepMission.Amount.ToString();

			LanguageInfo langdata = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(stepMission.Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);

			if (langdata != null)
			{
				Desc.text = langdata.Text;
				Desc.fontSize = langdata.FontSize;
			}
			else
			{
				Desc.text = "no data";
			}

            // The claim button appears once progress reaches the condition, for example 5 of 5. At
            // 3 of 5, the text reads 3/5 and the gauge fills to 0.6.
            if (nowValue >= FinalValue)
            {
                ButtonClaim.SetActive(true);
                Progress.SetActive(false);
            }
            else
            {
                ButtonClaim.SetActive(false);
                Progress.SetActive(true);

                ProgressText.text = nowValue.ToString() + "/" + stepMission.SuccessCondition.ToString();
                ProgressGuage.fillAmount = ((float)nowValue / (float)stepMission.SuccessCondition);
            }
        }
    }

	public void OnClaim()
	{
		var stepMission = MonoBehaviourSingleton<TableManager>.instance.DailyStepMissionList[missionNo];

		// The mission is marked finished before the reward is added. The gold/gem bar is then
		// refreshed with the same amount.
		Immortal<UserDataManager>.instance.finishStepMission(missionIndex);
		
		if (stepMission.ItemType == GameObjectType.gold)
		{
			Immortal<UserDataManager>.instance.AddGold(stepMission.Amount);
			UIManager.instance.GetGoldGem.RefreshGold(stepMission.Amount);
		}
		else if(stepMission.ItemType == GameObjectType.gem)
		{
			Immortal<UserDataManager>.instance.AddGem(stepMission.Amount);
			UIManager.instance.GetGoldGem.RefreshGem(stepMission.Amount);
		}

		Enable.SetActive(false);
		Disable.SetActive(true);
		parent.StartWait(WaitTime);
		parent.CheckAllComplete();

		// Only the message ID is set, so the four parameters stay zero.
		UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.UpdateMissionNotify;
		
        UIManager.instance.OnMessage(message);
	}

	/// <summary>
	/// The timer text changes only while the row shows its claimed state.
	/// </summary>
	public void SetWaitTimer(string remainTime)
	{
		if (Disable.activeSelf)
		{
			WaitTime.text = remainTime;
		}
	}
}
