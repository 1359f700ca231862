/*
 * Drives the daily mission popup. SetInfo reads the user's three daily missions and the bonus
 * entry from the data managers, fills the three UIMissionInfo rows, and shows either a claim
 * button or a progress gauge. A mission counts toward progress when its State is 1. When all three
 * count, completeAllStep is set; OnClaim checks only that flag before paying the bonus gold, gem
 * or chest and resetting the panel to 0/3. CheckAllComplete re-counts and toggles the panel
 * without rebuilding the rows or the goods. StartWait counts down to the next day, pushes the time
 * to every row, and reruns SetInfo at the end if the bonus was already claimed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIPopup_DailyMission : UIPopup
{
	[SerializeField]
	UIMissionInfo Mission01;
	[SerializeField]
	UIMissionInfo Mission02;
	[SerializeField]
	UIMissionInfo Mission03;
	[SerializeField]
	GameObject Goods;
	[SerializeField]
	GameObject ButtonClaim;
	[SerializeField]
	GameObject Progress;
	[SerializeField]
	Image RewardType;
	[SerializeField]
	Text RewardAmount;

	[SerializeField]
	Text ProgressText;
	[SerializeField]
	Image ProgressGuage;

	/// <summary>
	/// Set only where the count reaches 3 in SetInfo or CheckAllComplete. OnClaim returns early
	/// while it is false, so the bonus cannot be paid before all three missions count.
	/// </summary>
	bool completeAllStep = false;

	/// <summary>
	/// Makes StartWait(Text) start the countdown coroutine only on its first call. SetInfo clears
	/// it, so a later StartWait starts a new countdown.
	/// </summary>
	bool startTimer = false;
	/// <summary>
	/// Seconds left until the next day, as a float. The coroutine lowers it by elapsed game time,
	/// and StartWait(Text) formats it.
	/// </summary>
	float waitTimesecond = 0.0f;
	/// <summary>
	/// OnApplicationPause stores the time of a pause here. On resume, pausedTime gets the time
	/// elapsed since then.
	/// </summary>
	double pauseTime = 0.0;
	double pausedTime = 0.0;

	GameObject createGoods = null;

	// Use this for initialization
	void Start ()
	{
        // This overload returns only active children. Every one named exactly "Text" gets the same
        // fixed label, whichever row it sits in.
        Transform[] temp = GetComponentsInChildren<Transform>();

        for (int i = 0; i < temp.Length; i++)
        {
            Debug.Log("日常任务="+temp[i].name);
            if (temp[i].name == "Text")
            {
                temp[i].GetComponent<Text>().text = "完成";
            }
        }
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void SetInfo()
	{
		startTimer = false;
		// Called before the mission info is read. Its result decides below whether the reward
		// goods are rebuilt.
		bool newMission = UserDataManager.instance.CheckNewDailyMission();

		UserDailyMissionInfo missionInfo = UserDataManager.instance.GetDailyMissionInfo();

		// The bonus for finishing all three missions is looked up by completeMissionNo. Its Goods
		// prefab is shown here, and OnClaim pays its ItemType and Amount.
		TableDailyMissionInfo completeMission = TableManager.instance.GetCompleteMissionInfo(missionInfo.completeMissionNo);

		// Each row gets this popup, its index and its entry, so missionInfo.missionInfo must hold
		// at least three entries.
		Mission01.SetInfo(this, 0, missionInfo.missionInfo[0]);
		Mission02.SetInfo(this, 1, missionInfo.missionInfo[1]);
		Mission03.SetInfo(this, 2, missionInfo.missionInfo[2]);

		// Goods are created only for a new mission set or when nothing is under Goods yet, so
		// repeated SetInfo calls keep the existing goods and createGoods.
		if (newMission || Goods.transform.childCount == 0)
		{
			createGoods = UIGoodsList.instance.SetGoodsItem(Goods, completeMission.Goods);
		}

		// After the bonus is claimed, the panel shows 0/3 whatever the mission states are.
		if (UserDataManager.instance.IsFinishCompletMission() == true)
		{
			ButtonClaim.SetActive(false);
			Progress.SetActive(true);
			ProgressText.text = "0/3";
			ProgressGuage.fillAmount = 0;
		}
		else
		{
			int count = 0;

			// States 1, 0, 1 give "2/3" and a fill of 2/3.0, about 0.667.
			for (int i = 0; i < missionInfo.missionInfo.Length; ++i)
			{
				if (missionInfo.missionInfo[i].State == 1)
				{
					count++;
				}
			}

			ProgressText.text = count + "/3";
			ProgressGuage.fillAmount = count / 3.0f;

			if (count == 3)
			{
				completeAllStep = true;
				ButtonClaim.SetActive(true);
				Progress.SetActive(false);
			}
			else
			{
				completeAllStep = false;
				ButtonClaim.SetActive(false);
				Progress.SetActive(true);
			}
		}
	}

	public void OnClaim()
	{
		//완료를 클릭해서 완료 미션을 받음
		if (completeAllStep == false)
		{
			return;
		}

		UserDailyMissionInfo missionInfo = UserDataManager.instance.GetDailyMissionInfo();

		TableDailyMissionInfo completeMission = TableManager.instance.GetCompleteMissionInfo(missionInfo.completeMissionNo);

		// The bonus is marked finished before anything is paid, so IsFinishCompletMission is true
		// from here on.
		UserDataManager.instance.finishCompletMission();

		if( completeMission.ItemType == GameObjectType.gold)
		{
			UserDataManager.instance.AddGold(completeMission.Amount);
			UIManager.instance.GetGoldGem.RefreshGold(completeMission.Amount);
		}
		else if( completeMission.ItemType == GameObjectType.gem)
		{
			UserDataManager.instance.AddGem(completeMission.Amount);
			UIManager.instance.GetGoldGem.RefreshGem(completeMission.Amount);
		}
		else if( completeMission.ItemType == GameObjectType.chest )
		{
			// OpenChest returns the candidate list and a chosen index. Only chestList[findIndex]
			// is granted below, and the whole result goes to the chest popup.
			FindChestResult results = TableManager.instance.OpenChest(completeMission.Item);

			// The goods object created in SetInfo is handed to the chest-open popup.
			results.goods = createGoods;

			FindChestInfo info = results.chestList[results.findIndex];

			if( info.ItemType == GameObjectType.character )
			{
				// currentAmount stores the holding before the add, so the popup can show the
				// amount before and after.
				info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).amount;
				UserDataManager.instance.AddCharacterAmount(info.Item, info.Amount);
			}
			else if( info.ItemType == GameObjectType.weapon)
			{
				info.currentAmount = UserDataManager.instance.GetCharacterInfo(info.Item).weaponAmount;
				UserDataManager.instance.AddWeaponAmount(info.Item, info.Amount);
			}
			else if( info.ItemType == GameObjectType.skill)
			{
				info.currentAmount = UserDataManager.instance.GetSkillAmount(info.Item);
				int ret = UserDataManager.instance.AddSkillAmount(info.Item, info.Amount);
				// A return of 0 from AddSkillAmount marks the skill as newly acquired.
				if (ret == 0)
				{
					info.isNewAccuire = true;
				}
			}
			else if (info.ItemType == GameObjectType.gem)
			{
				UserDataManager.instance.AddGem(info.Amount);
				info.getAmount = info.Amount;
			}
			else if( info.ItemType == GameObjectType.gold)
			{
				UserDataManager.instance.AddGold(info.Amount);
				info.getAmount = info.Amount;
			}

			UIManager.instance.GetPopup.OpenPopup_ChestOpen(results, null);
		}

		// Puts the panel into the same claimed state that SetInfo shows once
		// IsFinishCompletMission is true.
		ButtonClaim.SetActive(false);
		Progress.SetActive(true);
		ProgressText.text = "0/3";
		ProgressGuage.fillAmount = 0;

		UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.DisableMissionNotify;
		UIManager.instance.OnMessage(message);
	}

	public void CheckAllComplete()
	{
		UserDailyMissionInfo missionInfo = UserDataManager.instance.GetDailyMissionInfo();

		int count = 0;

		for (int i = 0; i < missionInfo.missionInfo.Length; ++i)
		{
			if (missionInfo.missionInfo[i].State == 1)
			{
				count++;
			}
		}

		ProgressText.text = count + "/3";
		ProgressGuage.fillAmount = count / 3.0f;

		if (count == 3)
		{
             // On full completion, the same relabeling as Start is applied to the active "Text"
             // children.
             Transform[] temp = GetComponentsInChildren<Transform>();

            for (int i = 0; i < temp.Length; i++)
            {
                Debug.Log("日常任务="+temp[i].name);
                if (temp[i].name == "Text")
                {
                    temp[i].GetComponent<Text>().text = "完成";
                }
            }

            completeAllStep = true;
			ButtonClaim.SetActive(true);
			Progress.SetActive(false);
		}
		else
		{
			completeAllStep = false;
			ButtonClaim.SetActive(false);
			Progress.SetActive(true);
		}
	}

	/// <summary>
	/// The first call only starts the countdown and leaves remainTime unchanged. Later calls format
	/// the current waitTimesecond into it.
	/// </summary>
	public void StartWait(Text remainTime)
	{
		if( startTimer == false )
		{
			startTimer = true;
			StartCoroutine(StartWait(TimeManager.instance.GetNextDayRemainTime()));
		}
		else
		{
			// For example, 3725.4 seconds gives hour 1, min 125.4/60 → 2 and sec 5, shown as
			// 01:02:05.
			int hour = (int)(waitTimesecond / 3600);
			int min = (int)(waitTimesecond % 3600 / 60);
			int sec = (int)(waitTimesecond % 60);

			remainTime.text = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec);
		}
	}

	IEnumerator StartWait(int waitTime)
	{
		waitTimesecond = waitTime;
		int hour = (int)(waitTimesecond / 3600);
		int min = (int)(waitTimesecond % 3600 / 60);
		int sec = (int)(waitTimesecond % 60);

		string time = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec);

		Mission01.SetWaitTimer(time);
		Mission02.SetWaitTimer(time);
		Mission03.SetWaitTimer(time);

		int currentTime = waitTime;

		// Each step subtracts the game time elapsed since the previous step, read from
		// TimeManager, not frame time.
		float checkTime = TimeManager.instance.GetGameTime();

		do
		{
			// Waits about one 60 fps frame per step.
			yield return new WaitForSeconds(0.0166666f);

			float delta = (TimeManager.instance.GetGameTime() - checkTime);
			checkTime = TimeManager.instance.GetGameTime();
			waitTimesecond -= delta;

			// Labels are rewritten only when the whole-second value changes. For example, going
			// from 100.02 to 99.98 shows 00:01:39.
			if ((int)waitTimesecond != currentTime)
			{
				hour = (int)(waitTimesecond / 3600);
				min = (int)(waitTimesecond % 3600 / 60);
				sec = (int)(waitTimesecond % 60);

				time = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", sec);

				Mission01.SetWaitTimer(time);
				Mission02.SetWaitTimer(time);
				Mission03.SetWaitTimer(time);
			}
			currentTime = (int)waitTimesecond;

		} while (currentTime > 0);

		// When the day ends, SetInfo reruns only if the bonus was already claimed. That rerun also
		// clears startTimer.
		if (UserDataManager.instance.IsFinishCompletMission() == true)
		{
			SetInfo();
		}
	}

	void OnApplicationPause( bool pause )
	{
		if( pause == false )
		{
			pausedTime = TimeManager.instance.GetCurrentTime() - pauseTime;
		}
		else
		{
			pauseTime = TimeManager.instance.GetCurrentTime();
		}
	}
}
