/*
 * Drives the left half of the lobby screen: ChangePage shows and hides its panels for each lobby
 * page, and OnMessage reacts to broadcast UI messages about character selection, missions, chests,
 * rank and nickname. The playReady flag is set when a selection or start-enable message reports
 * the start condition met, and cleared on an unselect or when entering several pages. It gates
 * OnStartPlay in battle, 1on1 and world tour modes and decides which start-button animation plays.
 * In tag match mode, a cooldown countdown keeps tagMatchPlayEnable false, and while it is false,
 * selection messages are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILobbyLeft : UILobby
{
	[SerializeField]
	private GameObject Main;
	[SerializeField]
	private GameObject Main_Setting;
	[SerializeField]
	private GameObject Main_DailyMission;
	[SerializeField]
	private GameObject Main_ChestShop;
	[SerializeField]
	private GameObject Main_ChestShopGoods;
	[SerializeField]
	private GameObject Main_RotationADS;
	[SerializeField]
	private UIScrollView_CharacterReady CharacterReadyList;
	[SerializeField]
	private GameObject Button_Start;
	[SerializeField]
	private GameObject Button_StartPlayAvailable;
	[SerializeField]
	private GameObject Button_StartPlayUnable;
	[SerializeField]
	private GameObject Side1;
	[SerializeField]
	private GameObject Side1_Back;
	[SerializeField]
	private GameObject Side3;
	[SerializeField]
	private Text TagMatchTitle;
	[SerializeField]
	private GameObject TagMatchRewardInfo;
	[SerializeField]
	private Text TagMatchReward;
	[SerializeField]
	private GameObject TagMatchRewardChest;
	[SerializeField]
	private Text TagMatchRewardChestAmount;
	[SerializeField]
	private GameObject TagMatchCoolTimeInfo;
	[SerializeField]
	private Text TagMatchCoolTime;
	[SerializeField]
	private UICharacterInfo CharacterInfo;
	[SerializeField]
	private UICharacterUpgradeInfo Side1_ButtonCharacterUpgrade;
	[SerializeField]
	private GameObject ChestShopEnable;
	[SerializeField]
	private GameObject DailyMissionEnable;
	[SerializeField]
	private UIRotationAd RotationAdReward;
	private int currentChestNo = -1;
	[SerializeField]
	private UILeftWorldTour Side4;
	[SerializeField]
	private Text MyRankText;
	[SerializeField]
	private GameObject NoRank;
	[SerializeField]
	private GameObject NickName;
	[SerializeField]
	private Text NickNameText;

	/// <summary>
	/// Handle of the running start-button animation. It is stopped before a new one starts, so an
	/// in and an out animation never run on the button at once.
	/// </summary>
	private Coroutine startButtonEnableCo;

	/// <summary>
	/// Handle of the tag match cooldown countdown. It is stopped before a new one starts, so
	/// reopening the page does not leave two timers writing the same label.
	/// </summary>
	private Coroutine tagMatchWaitCo;

	/// <summary>
	/// Index from the latest CurrentCharacterSelect message. It is reused to fill the upgrade panel
	/// and to refresh the info after UpgradeCharacterComplete.
	/// </summary>
	private int currentSelectCharacterIdx;

	/// <summary>
	/// True once a message has reported the start condition met. It gates OnStartPlay outside tag
	/// match and keeps the in-animation from replaying on every further selection.
	/// </summary>
	private bool playReady;

	/// <summary>
	/// False while the tag match cooldown runs. In tag match mode, select, unselect and
	/// start-enable messages return early while it is false.
	/// </summary>
	private bool tagMatchPlayEnable;

	/// <summary>
	/// 1 when the openable chest is the free one (chest number 0), otherwise 0. It is handed to the
	/// chest shop popup by OpenChestShop.
	/// </summary>
	private int chestEnableType;

	/// <summary>
	/// Last round reported by WorldTourRoundChange. It is passed to GameManager when a world tour
	/// game starts.
	/// </summary>
	private int selectRound;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void Init()
	{
		// Both notice badges start hidden. ChangePage and the notify messages turn them back on.
		ChestShopEnable.SetActive(false);
		DailyMissionEnable.SetActive(false);
		CharacterReadyList.InitList();
		Side4.InitInfo();
	}

	public override void ChangePage(UIMain.UIPage page)
	{
		switch (page)
		{
			// The main page drops readiness, hides every side panel and start button, empties the
			// ready list and puts a random character in lobby slot 0.
			case UIMain.UIPage.page_Main:
				playReady = false;
				Main.SetActive(true);
				Main_Setting.SetActive(true);
				Main_DailyMission.SetActive(true);
				Main_ChestShop.SetActive(true);
				Main_RotationADS.SetActive(true);
				Side1.SetActive(false);
				Side3.SetActive(false);
				Side4.gameObject.SetActive(false);
				Button_Start.SetActive(false);
				Button_StartPlayAvailable.SetActive(false);
				Button_StartPlayUnable.SetActive(false);
				CharacterReadyList.ResetList();
				GameManager.instance.SetLobbyCharacter(0, UserDataManager.instance.GetRandomCharacterNo());
				RotationAdReward.SetInfo();
				if (UserDataManager.instance.IsClaimEnableMission())
				{
					DailyMissionEnable.SetActive(true);
				}
				else
				{
					DailyMissionEnable.SetActive(false);
				}
				SetChestShopInfo();
				SetMyRank();
				SetNickNameInfo();
				break;
			// Readiness is reset so the start button must be earned again. Which side panels
			// appear then depends on the game mode set before this page was requested.
			case UIMain.UIPage.page_CharacterSelect:
				playReady = false;
				Main.SetActive(false);
				Main_ChestShop.SetActive(true);
				Side1.SetActive(true);
				Side4.gameObject.SetActive(false);
				CharacterInfo.gameObject.SetActive(true);
				Side1_ButtonCharacterUpgrade.gameObject.SetActive(false);
				Button_Start.SetActive(true);
				Button_StartPlayAvailable.SetActive(false);
				CharacterReadyList.gameObject.SetActive(true);
				SetChestShopInfo();
				if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
				{
					Side1.SetActive(true);
					Side1_Back.SetActive(true);
					Side3.SetActive(false);
				}
				else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
				{
					Side1.SetActive(true);
					Side1_Back.SetActive(true);
					Side3.SetActive(false);
					GameManager.instance.RemoveLobbyCharacter(0);
					GameManager.instance.RemoveLobbyCharacter(1);
				}
				else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
				{
					Side1.SetActive(false);
					Side1_Back.SetActive(false);
					Side3.SetActive(true);
					// Remaining cooldown is last refresh plus configured interval minus now. For
					// example, a refresh at 1000 with interval 600, read at 1300, gives 300 and
					// starts the countdown. Read at 1600 or later, it gives 0 or less and play is
					// allowed at once.
					int remainTime = UserDataManager.instance.TagMatchRefreshTime + GameConfig.instance.GetTagMatchRefreshTime - TimeManager.instance.GetCurrentTime();
					if (remainTime <= 0)
					{
						TagMatchRewardInfo.SetActive(true);
						TagMatchCoolTimeInfo.SetActive(false);
						tagMatchPlayEnable = true;
					}
					else
					{
						TagMatchRewardInfo.SetActive(false);
						TagMatchCoolTimeInfo.SetActive(true);
						tagMatchPlayEnable = false;
						if (tagMatchWaitCo != null)
						{
							StopCoroutine(tagMatchWaitCo);
						}
						tagMatchWaitCo = StartCoroutine(StartWait(remainTime));
					}
					// Shows the 2 vs 2 reward as the starting state before any character is added
					// to the ready list.
					SetTagMatchRewardInfo(2);
				}
				break;
			// The upgrade panel is filled for the character last named by CurrentCharacterSelect.
			// playReady is left as it was on this page.
			case UIMain.UIPage.page_CharacterUpgrade:
				Main.SetActive(false);
				Main_ChestShop.SetActive(true);
				Side1.SetActive(true);
				Side3.SetActive(false);
				Side4.gameObject.SetActive(false);
				Side1_Back.SetActive(true);
				CharacterInfo.gameObject.SetActive(true);
				Button_Start.SetActive(false);
				Button_StartPlayAvailable.SetActive(false);
				Side1_ButtonCharacterUpgrade.gameObject.SetActive(true);
				Side1_ButtonCharacterUpgrade.SetInfo(currentSelectCharacterIdx);
				CharacterReadyList.gameObject.SetActive(false);
				SetChestShopInfo();
				break;
			case UIMain.UIPage.page_WorldTour:
				Main.SetActive(false);
				Main_ChestShop.SetActive(true);
				Side1.SetActive(false);
				Side4.gameObject.SetActive(true);
				CharacterReadyList.ResetList();
				Button_Start.SetActive(false);
				Button_StartPlayAvailable.SetActive(false);
				Button_StartPlayUnable.SetActive(false);
				SetChestShopInfo();
				int newLocation = 0;
				// UpdateWorldTourLocationState is called only when a world tour clear is pending,
				// because of short-circuit evaluation. newLocation is then 1 and the win flag is
				// cleared.
				if (GameManager.instance.IsCheckClearWorldTour && Side4.UpdateWorldTourLocationState())
				{
					newLocation = 1;
					GameManager.instance.SetPlayWin = false;
				}
				// UILobbyRight reads param1: 0 only positions the round list, while 1 plays the
				// city clear effect first.
				UIMessage msg = new UIMessage();
				msg.messageID = UIMessageDefine.WorldTourRoundInfo;
				msg.param1 = newLocation;
				UIManager.instance.OnMessage(msg);
				break;
			// Main is not touched here; it stays as the world tour page left it.
			case UIMain.UIPage.page_WorldTourCharacterSelect:
				playReady = false;
				Main_ChestShop.SetActive(true);
				Side1.SetActive(false);
				Side3.SetActive(false);
				Side4.gameObject.SetActive(true);
				Button_Start.SetActive(true);
				CharacterInfo.gameObject.SetActive(false);
				Button_StartPlayAvailable.SetActive(false);
				Side1_ButtonCharacterUpgrade.gameObject.SetActive(false);
				CharacterReadyList.gameObject.SetActive(true);
				SetChestShopInfo();
				break;
			// Only Main and Side1 are hidden for play; other panels keep their current state.
			case UIMain.UIPage.page_Play:
				Main.SetActive(false);
				Side1.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Maps the current page to its parent page. The upgrade page returns to world tour or normal
	/// character select depending on game mode. On the main or play page, only the click sound
	/// plays.
	/// </summary>
	public void OnBack()
	{
		SoundManager.instance.PlayButtonClick2();
		if (UIManager.instance.GetCurrentPage == UIMain.UIPage.page_CharacterSelect)
		{
			UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_Main);
		}
		else if (UIManager.instance.GetCurrentPage == UIMain.UIPage.page_CharacterUpgrade)
		{
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
			{
				UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTourCharacterSelect);
			}
			else
			{
				UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterSelect);
			}
		}
		else if (UIManager.instance.GetCurrentPage == UIMain.UIPage.page_WorldTour)
		{
			UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_Main);
		}
		else if (UIManager.instance.GetCurrentPage == UIMain.UIPage.page_WorldTourCharacterSelect)
		{
			UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTour);
		}
	}

	public override void OnMessage(UIMessage message)
	{
		// Side4 receives every message first, so it still sees messages that make this method
		// return early below.
		Side4.OnMessage(message);
		if (message.messageID == UIMessageDefine.CurrentCharacterSelect)
		{
			currentSelectCharacterIdx = message.param1;
			CharacterInfo.SetCharacterInfo(message.param1);
		}
		else if (message.messageID == UIMessageDefine.CharacterSelect)
		{
			// During the tag match cooldown, selection changes are dropped, so the ready list
			// cannot grow while play is locked.
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch && !tagMatchPlayEnable)
			{
				return;
			}
			// param2 == 1 marks that this selection meets the start condition. The in-animation
			// runs only on the change from not ready to ready.
			if (message.param2 == 1 && !playReady)
			{
				Button_StartPlayAvailable.SetActive(true);
				if (startButtonEnableCo != null)
				{
					StopCoroutine(startButtonEnableCo);
				}
				startButtonEnableCo = StartCoroutine(ButtonStartPlayAnim(true));
				playReady = true;
			}
			CharacterReadyList.AddItem(message.param1);
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
			{
				// The reward panel follows the ready list size. SetTagMatchRewardInfo ignores
				// counts below 2.
				SetTagMatchRewardInfo(CharacterReadyList.GetSelectItemCount());
			}
		}
		else if (message.messageID == UIMessageDefine.CharacterUnSelect)
		{
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch && !tagMatchPlayEnable)
			{
				return;
			}
			// param2 names the item to remove. param3 == 1 marks that the start condition is no
			// longer met, which plays the out animation once.
			CharacterReadyList.RemoveItem(message.param2);
			if (message.param3 == 1 && playReady)
			{
				if (startButtonEnableCo != null)
				{
					StopCoroutine(startButtonEnableCo);
				}
				startButtonEnableCo = StartCoroutine(ButtonStartPlayAnim(false));
				playReady = false;
			}
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
			{
				SetTagMatchRewardInfo(CharacterReadyList.GetSelectItemCount());
			}
		}
		else if (message.messageID == UIMessageDefine.UpgradeCharacterComplete)
		{
			CharacterInfo.SetCharacterInfo(currentSelectCharacterIdx);
		}
		else if (message.messageID == UIMessageDefine.UpdateMissionNotify)
		{
			if (UserDataManager.instance.IsClaimEnableMission())
			{
				DailyMissionEnable.SetActive(true);
			}
			else
			{
				DailyMissionEnable.SetActive(false);
			}
		}
		else if (message.messageID == UIMessageDefine.DisableMissionNotify)
		{
			DailyMissionEnable.SetActive(false);
		}
		else if (message.messageID == UIMessageDefine.StartPlayEnable)
		{
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch && !tagMatchPlayEnable)
			{
				return;
			}
			// Same ready transition as a qualifying selection, but no item is added to the list.
			if (!playReady)
			{
				Button_StartPlayAvailable.SetActive(true);
				if (startButtonEnableCo != null)
				{
					StopCoroutine(startButtonEnableCo);
				}
				startButtonEnableCo = StartCoroutine(ButtonStartPlayAnim(true));
				playReady = true;
			}
		}
		else if (message.messageID == UIMessageDefine.UpdateChestNotify)
		{
			SetChestShopInfo();
		}
		else if (message.messageID == UIMessageDefine.WorldTourRoundChange)
		{
			selectRound = message.param1;
		}
		else if (message.messageID == UIMessageDefine.MyRankLoad)
		{
			SetMyRank();
		}
		else if (message.messageID == UIMessageDefine.ChangeNickName)
		{
			SetNickNameInfo();
		}
	}

	/// <summary>
	/// Checks the mode's start condition: playReady for battle, 1on1 and world tour, and at least
	/// two ready characters for tag match. Any other mode passes straight through. On success,
	/// SetCharacterList is broadcast before GameManager.StartPlay is called.
	/// </summary>
	public void OnStartPlay()
	{
		if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
		{
			if (!playReady)
			{
				return;
			}
		}
		else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
		{
			if (!playReady)
			{
				return;
			}
		}
		else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
		{
			if (CharacterReadyList.GetSelectItemCount() < 2)
			{
				return;
			}
		}
		else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
		{
			if (!playReady)
			{
				return;
			}
			GameManager.instance.SetSelectRoundNo(selectRound);
		}
		UIMessage msg = new UIMessage();
		msg.messageID = UIMessageDefine.SetCharacterList;
		UIManager.instance.OnMessage(msg);
		GameManager.instance.StartPlay();
	}

	public void OnGetRotationReward()
	{
	}

	/// <summary>
	/// For enable, stops any clip, plays the in clip, waits for its length, then switches to the
	/// idle play clip. For disable, it stops and plays only the out clip.
	/// </summary>
	private IEnumerator ButtonStartPlayAnim(bool enable)
	{
		if (enable)
		{
			Button_StartPlayAvailable.GetComponent<Animation>().Stop();
			float length = Button_StartPlayAvailable.GetComponent<Animation>()["UI_Button_Available_Play_In_01"].length;
			Button_StartPlayAvailable.GetComponent<Animation>().Play("UI_Button_Available_Play_In_01");
			yield return new WaitForSeconds(length);
			Button_StartPlayAvailable.GetComponent<Animation>().Play("UI_Button_Available_Play_01");
		}
		else
		{
			Button_StartPlayAvailable.GetComponent<Animation>().Stop();
			Button_StartPlayAvailable.GetComponent<Animation>().Play("UI_Button_Available_Play_Out_01");
		}
	}

	/// <summary>
	/// For playerNum 3, the title reads "3 vs 3" and the reward row is looked up in
	/// TagMatchRewardList by that same count. Counts under 2 leave the panel unchanged.
	/// </summary>
	private void SetTagMatchRewardInfo(int playerNum)
	{
		if (playerNum < 2)
		{
			return;
		}
		TagMatchTitle.text = playerNum.ToString() + " vs " + playerNum;
		TableTagMatchRewardInfo tableTagMatchRewardInfo = TableManager.instance.TagMatchRewardList[playerNum];
		TagMatchReward.text = tableTagMatchRewardInfo.RewardGold.ToString();
		UIGoodsList.instance.SetGoodsItem(TagMatchRewardChest, tableTagMatchRewardInfo.Goods);
		TagMatchRewardChestAmount.text = "x" + tableTagMatchRewardInfo.RewardChestAmount;
	}

	private void SetChestShopInfo()
	{
		// Reset first so the free-chest type never carries over from an earlier call.
		chestEnableType = 0;
		// A negative number means no chest can be opened, 0 is the free card, and higher numbers
		// are table chests. With none openable, chest 1's goods are shown without the enable
		// badge.
		int chestNo = UserDataManager.instance.IsEnableOpenChest();
		if (chestNo >= 0)
		{
			if (chestNo == 0)
			{
				UIGoodsList.instance.SetGoodsItem(Main_ChestShopGoods, UIConfig.instance.freeCardGoods.name);
				chestEnableType = 1;
			}
			else
			{
				UIGoodsList.instance.SetGoodsItem(Main_ChestShopGoods, TableManager.instance.ChestGoodsInfo(chestNo));
			}
			ChestShopEnable.SetActive(true);
		}
		else
		{
			UIGoodsList.instance.SetGoodsItem(Main_ChestShopGoods, TableManager.instance.ChestGoodsInfo(1));
			ChestShopEnable.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the remaining time as hh:mm:ss and counts it down by measured game-time deltas,
	/// sampled about every 1/60 second. For 3725 seconds, the label starts at 01:02:05. When the
	/// whole-second part reaches 0 or less, the loop ends and tag match play is unlocked.
	/// </summary>
	private IEnumerator StartWait(int waitTime)
	{
		float waitTimesecond = waitTime;
		int hour = (int)(waitTimesecond / 3600f);
		int min = (int)(waitTimesecond % 3600f / 60f);
		int sec = (int)(waitTimesecond % 60f);
		TagMatchCoolTime.text = $"{hour:D2}:{min:D2}:{sec:D2}";
		int currentTime = waitTime;
		float time = TimeManager.instance.GetGameTime();
		while (true)
		{
			yield return new WaitForSeconds(0.0166666f);
			float deltaTime = TimeManager.instance.GetGameTime() - time;
			time = TimeManager.instance.GetGameTime();
			waitTimesecond -= deltaTime;
			// Comparing whole seconds means the label text is rebuilt only when the shown second
			// changes, not on every tick.
			if ((int)waitTimesecond != currentTime)
			{
				hour = (int)(waitTimesecond / 3600f);
				min = (int)(waitTimesecond % 3600f / 60f);
				sec = (int)(waitTimesecond % 60f);
				TagMatchCoolTime.text = $"{hour:D2}:{min:D2}:{sec:D2}";
			}
			currentTime = (int)waitTimesecond;
			if (currentTime <= 0)
			{
				break;
			}
		}
		TagMatchRewardInfo.SetActive(true);
		TagMatchCoolTimeInfo.SetActive(false);
		tagMatchPlayEnable = true;
	}

	public void OpenChestShop()
	{
		// Passes chestEnableType from the most recent SetChestShopInfo call.
		UIManager.instance.GetPopup.OpenPopup_ChestShop(chestEnableType);
	}

	private void SetMyRank()
	{
		// A rank of 0 counts as unranked: the number is cleared and the NoRank marker is shown.
		// Otherwise the text reads, for example, "#12".
		if (RankDataManager.instance.GetMyRank == 0)
		{
			MyRankText.text = "";
			NoRank.SetActive(true);
			return;
		}
		MyRankText.text = "#" + RankDataManager.instance.GetMyRank;
		NoRank.SetActive(false);
	}

	public void OpenRanking()
	{
		// With no network reachability, a notice popup opens instead of the ranking.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIManager.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			return;
		}
		UIManager.instance.GetPopup.OpenPopup_Ranking();
	}

	private void SetNickNameInfo()
	{
		// The nickname label stays hidden during the tutorial and while the nickname is empty.
		if (GameManager.instance.IsTutorialState)
		{
			NickName.SetActive(false);
		}
		else if (string.Compare(UserDataManager.instance.GetNickName(), "") == 0)
		{
			NickName.SetActive(false);
		}
		else
		{
			NickName.SetActive(true);
			NickNameText.text = UserDataManager.instance.GetNickName();
		}
	}

	public void OpenChangeNickName()
	{
		// The popup opens only when user data allows a change; otherwise the tap does nothing.
		if (UserDataManager.instance.ChangeNickNameEnable())
		{
			UIManager.instance.GetPopup.OpenPopup_ChangeNickName();
		}
	}
}
