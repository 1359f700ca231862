/*
 * Runs the app's lifetime around play sessions. Start sets frame rate and screen sleep, clears
 * pending notifications and begins loading; once the game tables finish loading, the callback
 * completes setup and opens either the tutorial or the lobby popups. The UI stores the mode,
 * selected characters and round here, and StartPlay turns them into a GameMatchInfo for
 * GamePlayManager, generating AI opponents where the mode needs them. EndPlay returns to the lobby
 * and may open rate or remove-ads popups after a win. On pause or exit it schedules local
 * notifications, and it creates a user key and registers it with the rank server.
 */
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityInApp;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviourSingleton<GameManager>
{
	// Game Mode
	public enum GameMode
	{
		Mode_Battle,
		Mode_1on1,
		Mode_WorldTour,
		Mode_TagMatch,
	}

	[SerializeField] protected GameObject GamePlay;
	[SerializeField] protected GameObject LobbyStage;
	/// <summary>
	/// Lobby display slots indexed by slot number; StartInit hides slot 1, so at least two entries
	/// must be assigned in the inspector.
	/// </summary>
	[SerializeField] private LobbyCharacter[] LobbyCharacter;
	/// <summary>
	/// Chooses which branch StartPlay uses to build the match and which lobby page EndPlay returns
	/// to; it must be set before StartPlay.
	/// </summary>
	protected GameMode gameMode = GameMode.Mode_Battle;

	/// <summary>
	/// Becomes true only inside the table-load callback in StartInit, so it stays false until the
	/// game tables are available.
	/// </summary>
	private bool initReady = false;

	// option
	private bool tutorial = false;
	
	private int selectRound = 0;

	/// <summary>
	/// Character numbers picked in the UI; the list reference is stored, so later changes by the
	/// caller show up here. StartPlay reads index 0 for World Tour and indices 0 and 1 for 1on1.
	/// </summary>
	List<int> selectList = null;

	/// <summary>
	/// Candidate enemy character numbers; GetEnemyCharacterInfo draws from it at random and removes
	/// what it takes, so no enemy repeats within one match.
	/// </summary>
	private List<int> selectEnemyList = new List<int>();
	/// <summary>
	/// Skill types still free for enemies in the current match; StartPlay refills it with every
	/// skill key from the table, and each enemy that gets a skill removes one.
	/// </summary>
	private List<int> selectSkillList = new List<int>();
	/// <summary>
	/// AI level pool used only by Tag Match; entries are drawn without replacement.
	/// </summary>
	private List<int> selectAILvList = new List<int>();

	/// <summary>
	/// Set from outside through SetPlayWin; EndPlay reads it for the post-match popups and then
	/// clears it.
	/// </summary>
	private bool playWinFlag = false;

	private bool CheckClearWorldTour = false;
	/// <summary>
	/// Seeded from the saved World Tour round after tables load; other code reads and writes it
	/// through LastPlayWorldRound.
	/// </summary>
	private int lastPlayWorldRound = 0;

	private int gameActiveStartTime = 0;

	public void SetGameMode(GameMode mode)
	{
		gameMode = mode;
	}

	public GameMode GetGameMode()
	{
		return gameMode;
	}

	public bool InitReady
	{
		get { return initReady; }
	}

	public bool IsTutorialState
	{
		get { return tutorial; }
	}

	public LanguageType GetLanguageType
	{
		get { return Immortal<UserDataManager>.instance.GetLanguageType(); }
	}

	public bool SetPlayWin
	{
		set { playWinFlag = value; }
	}

	public bool IsCheckClearWorldTour
	{
		get { return CheckClearWorldTour; }
		set { CheckClearWorldTour = value; }
	}

	public int LastPlayWorldRound
	{
		get { return lastPlayWorldRound; }
		set { lastPlayWorldRound = value; }
	}

	/// <summary>
	/// Notifications scheduled at the last pause or exit are cancelled here because the player is
	/// back in the game.
	/// </summary>
	void Start()
	{
		Debug.Log("GameManager Start " + Time.realtimeSinceStartup);

		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		NotificationManager.CancelAll();

		StartInit();

		MonoBehaviourSingleton<InAppPurchase>.instance.Init();
		MonoBehaviourSingleton<MegacoolHighscore>.instance.Setup();
		MonoBehaviourSingleton<GameInfoCollector>.instance.RequestGameState(2);

		// current day
		int currentDay = PlayerPrefs.GetInt("CurrentDay", 0);
		// Keeps the stored day index in step with the UTC day from TimeManager.
		int day = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentDayUTC();
		if (currentDay != day ) {
			PlayerPrefs.SetInt("CurrentDay", day);
		}

		gameActiveStartTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
	}

	void Update()
	{
	}
			
	/// <summary>
	/// Order matters: user data must be loaded before FirstInit and before the tutorial check, and
	/// the table-dependent setup waits for the LoadGameTable callback.
	/// </summary>
	public void StartInit()
	{
		Debug.Log("StartInit End " + Time.realtimeSinceStartup);

		// Slot 1 starts hidden; SetLobbyCharacter can fill it later.
		LobbyCharacter[1].gameObject.SetActive(false);
		Immortal<UserDataManager>.instance.Load();
		MonoBehaviourSingleton<UIManager>.instance.FirstInit();

		MonoBehaviourSingleton<EffectManager>.instance.InitEffect();
		LobbyStage.SetActive(true);
		GamePlay.SetActive(false);

		// The rank lookup uses the full user key, so it is only requested once the tutorial is
		// finished; the result itself is ignored and only a MyRankLoad message is sent to the UI.
		if (Immortal<UserDataManager>.instance.GetTutorialFinish())
		{
			MonoBehaviourSingleton<RankDataManager>.instance.RequestGetMyRank(Immortal<UserDataManager>.instance.GetFullUserKey(), (result => 
			{
				UIMessage message = new UIMessage();
				message.messageID = UIMessageDefine.MyRankLoad;
				MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
			}));
		}
		

		Debug.Log("TableManager Start " + Time.realtimeSinceStartup);
		// Everything in this callback needs the tables: the language change, the daily mission
		// check, both Init calls and the user key check.
		MonoBehaviourSingleton<TableManager>.instance.LoadGameTable(() => 
		{
			Debug.Log("TableManager End " + Time.realtimeSinceStartup);
			initReady = true;

			// Setup Language
			MonoBehaviourSingleton<LocalizeManager>.instance.ChangeLanguage(GetLanguageType);

			// Daily Mission
			Immortal<UserDataManager>.instance.CheckNewDailyMission();
	

			Immortal<UserDataManager>.instance.Init();
			MonoBehaviourSingleton<UIManager>.instance.Init();

			// A first run goes to the tutorial; otherwise the lobby popups open after a 1 second
			// delay.
			if (!Immortal<UserDataManager>.instance.GetTutorialFinish())
			{
				StartTutorial();
			}
			else
			{
				StartCoroutine(ShowLobbyPopup(1f));
			}

			if (BannerManager.IsInstance())
			{
				BannerManager.instance.ShowLogo(false);
				BannerManager.instance.ShowLoadingBar(false);
			}

			SoundManager.instance.PlayGamePlay();

			MonoBehaviourSingleton<GameConfigDownloader>.instance.StartLoadGameConfig();

			// A player past the tutorial with no stored key gets one created here; for a new
			// player the key waits until the tutorial is finished.
			if (Immortal<UserDataManager>.instance.GetTutorialFinish())
			{
				if (string.Compare(Immortal<UserDataManager>.instance.GetUserKey(), "") == 0){
					CreateUserKey(false);;
				}
			}

			lastPlayWorldRound = Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo();
		});
	}

	/// <summary>
	/// Refreshes the daily missions, shows the main lobby page and pushes the stored gem and gold
	/// totals into the currency display.
	/// </summary>
	public void ReLoadGame()
	{
		// Daily Mission
		Immortal<UserDataManager>.instance.CheckNewDailyMission();
		MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage (UIMain.UIPage.page_Main);

		// currency
		MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.SetGem(Immortal<UserDataManager>.instance.GetGem());
		MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.SetGold(Immortal<UserDataManager>.instance.GetGold());
	}

	/// <summary>
	/// The season request is asynchronous, so the wait below does not wait for it; the daily
	/// mission popup can appear before or after the new-season popup.
	/// </summary>
	private IEnumerator ShowLobbyPopup(float time)
	{
		// season check
		RankDataManager.instance.RequestGetSeasonInfo((getSeasonNo) =>
		{
			// A negative season number is treated as no valid answer and skipped.
			if (getSeasonNo >= 0)
			{
				int seasonNo = PlayerPrefs.GetInt("CurrentRankSeasonNo", -1);
				Debug.Log("CurrentSeason " + getSeasonNo + " " + seasonNo);

				// The last season seen is kept in PlayerPrefs, default -1, so the first valid
				// answer on a device always counts as a change.
				if (seasonNo != getSeasonNo)
				{
					// The new number is stored before the previous-season request, so the
					// new-season popup opens at most once per season change even if that request
					// never returns.
					PlayerPrefs.SetInt("CurrentRankSeasonNo", getSeasonNo);
					RankDataManager.instance.RequestGetPrevSeason(Immortal<UserDataManager>.instance.GetFullUserKey(), (season, rank) =>
					{
						Debug.Log("RequestGetPrevSeason " + rank);
						MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_NewSeason(rank);
					});
				}
			}

		});

		yield return new WaitForSeconds (time);

		// Daily Mission
		MonoBehaviourSingleton<UIManager>.instance.CheckShowDailyMissionPopup();
	}

	/// <summary>
	/// Stores the list reference the UI built for the next StartPlay call.
	/// </summary>
	public void SetGameCharacterInfo(List<int> selectList)
	{
		this.selectList = selectList;
	}

	public void SetSelectRoundNo(int no)
	{
		selectRound = no;
	}

	/// <summary>
	/// Switches from lobby to play objects, builds a GameMatchInfo according to gameMode, then
	/// starts play and tells the UI to refresh mission notices.
	/// </summary>
	public void StartPlay()
	{
		MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage(UIMain.UIPage.page_Play);
		LobbyStage.SetActive(false);
		GamePlay.SetActive(true);

		GameMatchInfo info = new GameMatchInfo();
		info.gameMode = gameMode;

		// Refilled on every match so enemies can pick from all skills again.
		selectSkillList.Clear();
		foreach (KeyValuePair<int, List<TableSkillInfo>> skillList in MonoBehaviourSingleton<TableManager>.instance.SkillList)
		{
			selectSkillList.Add(skillList.Key);
		}

		// Battle: each selected character gets a matched AI enemy scaled to that character's
		// levels.
		if (gameMode == GameMode.Mode_Battle)
		{
			info.winCount = 2;
			info.AIEnmey = true;

			int unlockMaxChacacter = Immortal<UserDataManager>.instance.GetMaxUnlockCharacterNo();

			selectEnemyList.Clear();
			// Tutorial battles always use enemy character 2.
			if (!Immortal<UserDataManager>.instance.GetTutorialFinish())
			{
				selectEnemyList.Add(2);
			}
			else
			{
				// Random.Range with ints excludes the upper bound, so with 8 characters in the
				// table this picks from 1 to 8.
				int enemyCharacterNo = Random.Range (1, MonoBehaviourSingleton<TableManager>.instance.CharacterList.Count + 1);
				selectEnemyList.Add(enemyCharacterNo);
			}

			for (int i=0; i<selectList.Count; i++)
			{
				UserCharacterInfo userCharInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectList[i]);

				GamePlayCharacterInfo gameCharacterInfo = new GamePlayCharacterInfo();
				gameCharacterInfo.characterNo = userCharInfo.characterNo;
				gameCharacterInfo.lv = userCharInfo.lv;
				// The weapon number is always the character's own number.
				gameCharacterInfo.weaponNo = userCharInfo.characterNo;
				gameCharacterInfo.weaponLv = userCharInfo.weaponLv;
				gameCharacterInfo.skillNo = userCharInfo.skill01;
				// Without a skill, skill level stays at its default and the enemy generator raises
				// 0 to 1 when it rolls skill levels.
				if (userCharInfo.skill01 > 0)
				{
					UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(userCharInfo.skill01);
					gameCharacterInfo.skillLv = skillInfo.lv;
				}
				info.characterListBlue.Add(gameCharacterInfo);

				// Tutorial enemies are fixed at level 1 with no skill and AI level 0, whatever the
				// player brings.
				if (!Immortal<UserDataManager>.instance.GetTutorialFinish())
				{

					GamePlayCharacterInfo enemyCharacterInfo = new GamePlayCharacterInfo();
					enemyCharacterInfo.characterNo = 2;
					enemyCharacterInfo.lv = 1;
					enemyCharacterInfo.weaponNo = 2;
					enemyCharacterInfo.weaponLv = 1;
					enemyCharacterInfo.skillNo = 0;
					enemyCharacterInfo.skillLv = 0;
					enemyCharacterInfo.aiLv = 0;
					info.characterListRed.Add(enemyCharacterInfo);
				}
				else
				{
					GamePlayCharacterInfo enemyCharacterInfo = GetEnemyCharacterInfo(userCharInfo.lv, userCharInfo.weaponLv, gameCharacterInfo.skillLv);
					info.characterListRed.Add(enemyCharacterInfo);
				}
			}
		}
		else if (gameMode == GameMode.Mode_1on1)
		{			
			// 1on1: two people, no AI; selectList[0] is blue and selectList[1] is red, and levels
			// are forced to 1 on both sides so only character and skill choice differ.
			info.winCount = 2;
			info.AIEnmey = false;

			UserCharacterInfo userCharInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectList[0]);
			GamePlayCharacterInfo charInfo = new GamePlayCharacterInfo();
			// A character the user does not own has no user info, so it is built from its number
			// alone with no skill.
			if (userCharInfo != null)
			{
				charInfo.characterNo = userCharInfo.characterNo;
				charInfo.lv = 1;
				charInfo.weaponNo = userCharInfo.characterNo;
				charInfo.weaponLv = 1;
				charInfo.skillNo = userCharInfo.skill01;
				if (userCharInfo.skill01 > 0)
				{
					UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(userCharInfo.skill01);
					charInfo.skillLv = 1;
				}
			}
			else
			{
				charInfo.characterNo = selectList[0];
				charInfo.lv = 1;
				charInfo.weaponNo = selectList[0];
				charInfo.weaponLv = 1;
				charInfo.skillNo = 0;
			}
			info.characterListBlue.Add(charInfo);

			// The same construction is repeated for the red side from the second pick.
			userCharInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectList[1]);
			charInfo = new GamePlayCharacterInfo();
			if (userCharInfo != null)
			{
				charInfo.characterNo = userCharInfo.characterNo;
				charInfo.lv = 1;
				charInfo.weaponNo = userCharInfo.characterNo;
				charInfo.weaponLv = 1;
				charInfo.skillNo = userCharInfo.skill01;
				if (userCharInfo.skill01 > 0)
				{
					UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(userCharInfo.skill01);
					charInfo.skillLv = 1;
				}
			}
			else
			{
				charInfo.characterNo = selectList[1];
				charInfo.lv = 1;
				charInfo.weaponNo = selectList[1];
				charInfo.weaponLv = 1;
				charInfo.skillNo = 0;
			}
			info.characterListRed.Add(charInfo);
		}
		else if (gameMode == GameMode.Mode_TagMatch)
		{
			// Tag Match: one enemy per selected character, each a different character drawn from
			// the whole character table.
			info.AIEnmey = true;
			int unlockMaxChacacter = Immortal<UserDataManager>.instance.GetMaxUnlockCharacterNo();

			selectEnemyList.Clear();
			foreach (KeyValuePair<int, TableCharacterInfo> item in MonoBehaviourSingleton<TableManager>.instance.CharacterList)
			{
				selectEnemyList.Add(item.Key);
			}


			selectAILvList.Clear();
			// The pool holds selectList.Count - 1 entries, the first half rounded down at level 2
			// and the rest at level 6. With 3 characters: loop = 1, pool = [2, 6].
			int loop = (int)Math.Floor((float)selectList.Count/2);
			for (int i=0; i<selectList.Count-1; i++)
			{
				if (i < loop)
				{
					selectAILvList.Add(2);
				}
				else
				{
					selectAILvList.Add(6);
				}
			}
			for (int i=0; i<selectList.Count; i++)
			{
				UserCharacterInfo userCharInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectList[i]);

				GamePlayCharacterInfo gameCharacterInfo = new GamePlayCharacterInfo();
				gameCharacterInfo.characterNo = userCharInfo.characterNo;
				gameCharacterInfo.lv = userCharInfo.lv;
				gameCharacterInfo.weaponNo = userCharInfo.characterNo;
				gameCharacterInfo.weaponLv = userCharInfo.weaponLv;
				gameCharacterInfo.skillNo = userCharInfo.skill01;
				if (userCharInfo.skill01 > 0)
				{
					UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(userCharInfo.skill01);
					gameCharacterInfo.skillLv = skillInfo.lv;
				}
				info.characterListBlue.Add(gameCharacterInfo);

				GamePlayCharacterInfo enemyCharacterInfo = GetEnemyCharacterInfo(userCharInfo.lv, userCharInfo.weaponLv, gameCharacterInfo.skillLv);

				// Every enemy but the last draws its AI level from the pool, overriding the one
				// GetEnemyCharacterInfo computed; the last is always 6. With 3 characters this
				// gives one 2 and one 6 in random order, then a final 6.
				if (i < selectList.Count-1)
				{
					int aiIndex = Random.Range(0, selectAILvList.Count);
					enemyCharacterInfo.aiLv = selectAILvList[aiIndex];
					selectAILvList.RemoveAt(aiIndex);
				}
				else
				{
					enemyCharacterInfo.aiLv = 6;
				}
				info.characterListRed.Add(enemyCharacterInfo);
			}
		}
		else if (gameMode == GameMode.Mode_WorldTour)
		{
			// World Tour: the player uses selectList[0] and the opponents come from the table for
			// selectRound.
			info.AIEnmey = true;
			info.selectRound = selectRound;
			// my info
			UserCharacterInfo userCharInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(selectList[0]);
			GamePlayCharacterInfo gameCharacterInfo = new GamePlayCharacterInfo();
			gameCharacterInfo.characterNo = userCharInfo.characterNo;
			gameCharacterInfo.lv = userCharInfo.lv;
			gameCharacterInfo.weaponNo = userCharInfo.characterNo;
			gameCharacterInfo.weaponLv = userCharInfo.weaponLv;
			gameCharacterInfo.skillNo = userCharInfo.skill01;
			if (userCharInfo.skill01 > 0)
			{
				UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(userCharInfo.skill01);
				gameCharacterInfo.skillLv = skillInfo.lv;
			}
			info.characterListBlue.Add(gameCharacterInfo);
				
			TableWorldTourInfo worldTourInfo = MonoBehaviourSingleton<TableManager>.instance.GetWorldTourInfo(selectRound);
			if (worldTourInfo != null)
			{
				info.stageNo = worldTourInfo.StageNo;
				// Up to three enemy slots; slots whose character number is not positive are
				// skipped. A missing table row leaves the red side empty and stageNo unset.
				for (int i=0; i<3; i++)
				{
					if (worldTourInfo.EnemyInfo[i].CharacterNo > 0)
					{
						
						TableWorldTourEnemyInfo worldTourEnemy = worldTourInfo.EnemyInfo[i];
						GamePlayCharacterInfo gameEnemyInfo = new GamePlayCharacterInfo();
						gameEnemyInfo.characterNo = worldTourEnemy.CharacterNo;
						gameEnemyInfo.lv = worldTourEnemy.CharacterLv;
						gameEnemyInfo.weaponNo = worldTourEnemy.CharacterNo;
						gameEnemyInfo.weaponLv = worldTourEnemy.CharacterWeaponLv;
						gameEnemyInfo.skillNo = worldTourEnemy.CharacterSkillType;
						gameEnemyInfo.skillLv = worldTourEnemy.CharacterSkillLv;
						gameEnemyInfo.aiLv = worldTourEnemy.CharacterAILv;
						info.characterListRed.Add(gameEnemyInfo);
					}
				}
			}
			
		}

		// InitPlay must receive the match info before PlayStart.
		MonoBehaviourSingleton<GamePlayManager>.instance.InitPlay(info);
		MonoBehaviourSingleton<GamePlayManager>.instance.PlayStart();

		// achievement mission
		UIMessage message = new UIMessage();
		message.messageID = UIMessageDefine.UpdateMissionNotify;
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
	}

	/// <summary>
	/// Clears the play state, brings back the lobby, and after a non-tutorial win may open one
	/// popup based on the stored battle win count.
	/// </summary>
	public void EndPlay()
	{
		MonoBehaviourSingleton<GamePlayManager>.instance.GameEndClear();

		LobbyStage.SetActive (true);
		GamePlay.SetActive (false);

		if (gameMode == GameMode.Mode_WorldTour)
		{
			MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTour);
		}
		else
		{
			MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage (UIMain.UIPage.page_Main);
		}

		// open popup
		if (playWinFlag && !tutorial)
		{
			int winCount = Immortal<UserDataManager>.instance.GetAchieveRecord(AchieveType.BattleWin);

			bool showReview = false;
			if (Immortal<UserDataManager>.instance.GetReviewState() == 0)
			{
				// The rate popup opens on every fifth win (5, 10, 15...) while the review state is
				// 0.
				if (winCount >= 5 && winCount % 5 == 0)
				{
					MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Rate();
					showReview = true;
				}
			}


			// The remove-ads popup opens on every seventh win only if the rate popup did not; at
			// 35 wins, with review state 0, only the rate popup opens.
			if (!showReview)
			{
				if (Immortal<UserDataManager>.instance.GetBuyRemoveAdsState() == 0)
				{
					if (winCount >= 7 && winCount % 7 == 0)
					{
						MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_NoAds();
					}
				}
			}
		}
		// Both flags are reset on every end of play, win or not.
		playWinFlag = false;

		IsCheckClearWorldTour = false;
	}

	/// <summary>
	/// Shows the given ninja in a lobby slot; slot must index LobbyCharacter.
	/// </summary>
	public void SetLobbyCharacter(int slot, int ninjaIndex)
	{
		LobbyCharacter[slot].SetNinja(ninjaIndex);
	}

	public void RemoveLobbyCharacter(int slot)
	{
		LobbyCharacter[slot].gameObject.SetActive(false);
	}

	/// <summary>
	/// Marks tutorial mode and resets the saved World Tour round to 1 before the UI tutorial
	/// begins.
	/// </summary>
	public void StartTutorial()
	{
		tutorial = true;
		Immortal<UserDataManager>.instance.SetCurrentWorldTourRoundNo (1);

		MonoBehaviourSingleton<UIManager>.instance.GetUITutorialManager.StartTutorial();
	}

	/// <summary>
	/// Grants the configured tutorial gold and gems, refreshes the display with those amounts, and
	/// only then marks the tutorial finished.
	/// </summary>
	public void EndTutorial()
	{
		tutorial = false;

		Immortal<UserDataManager>.instance.AddGold(MonoBehaviourSingleton<GameConfig>.instance.GetTutorialRewardGold);
		Immortal<UserDataManager>.instance.AddGem(MonoBehaviourSingleton<GameConfig>.instance.GetTutorialRewardGem);
		MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(MonoBehaviourSingleton<GameConfig>.instance.GetTutorialRewardGold);
		MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(MonoBehaviourSingleton<GameConfig>.instance.GetTutorialRewardGem);

		Immortal<UserDataManager>.instance.SetTutorialFinish();
	}

	/// <summary>
	/// Builds one AI enemy: picks and removes a character from selectEnemyList, gets levels from
	/// the allocation table, may roll a skill, and sets AI level to the highest of the user
	/// character level, the enemy weapon level and the enemy skill level.
	/// </summary>
	private GamePlayCharacterInfo GetEnemyCharacterInfo(int userCharacterLv, int userWeaponLv, int userSkillLv)
	{
		GamePlayCharacterInfo gameCharacterInfo = new GamePlayCharacterInfo();

		int index = Random.Range(0, selectEnemyList.Count);
		int enemyCharacterNo = selectEnemyList[index];
		selectEnemyList.RemoveAt(index);

		int characterLv = 1;
		int weaponLv = 1;

		int skillType = 0;
		int skillLv = 0;

		// Looked up by the sum of the user's character and weapon levels, e.g. 3 + 2 looks up 5;
		// with no matching row the enemy stays at level 1 with weapon level 1.
		TableAllocEnemyLv info = MonoBehaviourSingleton<TableManager>.instance.GetAllocEnemyLv(userCharacterLv + userWeaponLv);
		if (info != null)
		{
			characterLv = info.CharacterLv;
			weaponLv = info.WeaponLv;
		}

		//스킬을 가질 확률 체크
		int skillCount = Immortal<UserDataManager>.instance.GetSkillCount();
		// More owned skills make an enemy skill more likely: with 3 skills and a config value of
		// 10, noSkillChance is 70, so rolls 0 to 69 of 0 to 99 give no skill. At 100 or more it
		// becomes zero or negative and a skill is always rolled.
		int noSkillChance = 100 - (skillCount * MonoBehaviourSingleton<GameConfig>.instance.GetEnemySkillSelectProb);
		if (UnityEngine.Random.Range(0, 100) < noSkillChance)
		{
			skillType = 0;
		}
		else
		{
			//스킬 타입 정하기
			index = Random.Range(0, selectSkillList.Count);
			// The chosen skill is removed so two enemies in one match never share a skill type.
			skillType = selectSkillList[index];
			selectSkillList.RemoveAt(index);


			//스킬 레벨 정하기
			if (userSkillLv == 0)
				userSkillLv = 1;

			// The upper bound is exclusive, so the roll is userSkillLv - 2 through userSkillLv +
			// 2; it is then clamped to at least 1 and at most the number of levels the table lists
			// for that skill. For userSkillLv 1: -1..3, then raised to 1..3.
			skillLv = Random.Range(userSkillLv-2, userSkillLv+3);
			if (skillLv < 1)
				skillLv = 1;
			if (skillLv > MonoBehaviourSingleton<TableManager>.instance.SkillList[skillType].Count)
			{
				skillLv = MonoBehaviourSingleton<TableManager>.instance.SkillList[skillType].Count;
			}
		}

		gameCharacterInfo.characterNo = enemyCharacterNo;
		gameCharacterInfo.lv = characterLv;
		gameCharacterInfo.weaponNo = enemyCharacterNo;
		gameCharacterInfo.weaponLv = weaponLv;
		gameCharacterInfo.skillNo = skillType;
		gameCharacterInfo.skillLv = skillLv;

		// Max of the three: user level 4, enemy weapon 3, skill 6 gives AI level 6.
		int aiLv = userCharacterLv;
		if (aiLv < weaponLv)
			aiLv = weaponLv;
		if (aiLv < skillLv)
			aiLv = skillLv;
		gameCharacterInfo.aiLv = aiLv;

		return gameCharacterInfo;
	}

	/// <summary>
	/// Resume cancels pending notifications and restarts the active-time stamp; pausing schedules
	/// fresh ones.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			NotificationManager.CancelAll();
			gameActiveStartTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		}
		else
		{
			ReserveNotificationMessage();

			MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		}
	}

	/// <summary>
	/// Schedules notifications first, then quits half a second later through a coroutine.
	/// </summary>
	public void ApplicationExit()
	{
		MonoBehaviourSingleton<GameManager>.instance.ReserveNotificationMessage();
		
		StartCoroutine(ExitApplication());
	}
	
	private IEnumerator ExitApplication()
	{
		yield return new WaitForSeconds(0.5f);

		Application.Quit();
	}
			
	/// <summary>
	/// Schedules shop and daily reminders plus two comeback reminders. Nothing is scheduled when
	/// the notification state is 1 or the tutorial is unfinished.
	/// </summary>
	public void ReserveNotificationMessage()
	{
		if (Immortal<UserDataManager>.instance.GetNotificationState() == 1)
			return;
		if (!Immortal<UserDataManager>.instance.GetTutorialFinish())
			return;
		
		string gameName = "Jumping Ninja Battle";
		string dailyMessage = "";
		string freeChestMessage = "";
		string newCardsMessage = "";
		string comebackMessage = "";

		// Localized texts come from the language table in the current language; a missing entry
		// keeps the default set above.
		LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(701, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (info != null)
		{
			gameName = info.Text;
		}
		info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(702, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (info != null)
		{
			dailyMessage = info.Text;
		}
		info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(703, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (info != null)
		{
			freeChestMessage = info.Text;
		}
		info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(704, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (info != null)
		{
			newCardsMessage = info.Text;
		}
		info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(705, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (info != null)
		{
			comebackMessage = info.Text;
		}

		// Shop Timer
		int time = Immortal<UserDataManager>.instance.ShopChestRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetChestRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		// Seconds left until the next chest refresh: last refresh time plus interval minus now.
		// Only a gap of more than 10 seconds is scheduled, and the reminder fires 10 seconds after
		// the refresh.
		if (time > 10f)
		{
			NotificationManager.Send(TimeSpan.FromSeconds(time + 10), gameName, freeChestMessage, new Color(0, 0.6f, 1), NotificationIcon.Bell);
		}

		time = Immortal<UserDataManager>.instance.GetShopCardRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetCardRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		if (time > 10f)
		{
			NotificationManager.Send(TimeSpan.FromSeconds(time + 10), gameName, newCardsMessage, new Color(0, 0.6f, 1), NotificationIcon.Bell);
		}


		int currentDayOfWeek = (int)MonoBehaviourSingleton<TimeManager>.instance.GetCurrentDayofWeek();
		int workDayNotifyTime = 68400;
		int weekendNotifyTime = 43200;
		int reserveDayCount = 5;
		// Five daily reminders, at 68400 seconds into the day on weekdays and 43200 on days whose
		// wrapped day-of-week value is 0 or 6, counted from the day boundary of TimeManager's
		// clock.
		int secondsToday = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime() % 86400;
		int RemainSeconds = 0;
		int currentDay = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentDay();
		for (int i=0; i<reserveDayCount; i++)
		{
			if ((currentDayOfWeek + i) % 7 == 0 || (currentDayOfWeek + i) % 7 == 6)
				RemainSeconds = (i * 86400) + weekendNotifyTime - secondsToday;
			else
				RemainSeconds = (i * 86400) + workDayNotifyTime - secondsToday;

			// A time already past today is skipped and the loop is lengthened by one, so five
			// reminders are still sent. With secondsToday 70000 on a weekday, day 0 gives -1600,
			// so days 1 through 5 are used.
			if (RemainSeconds < 0)
			{
				reserveDayCount++;
				continue;
			}

			NotificationManager.Send(TimeSpan.FromSeconds(RemainSeconds), gameName, dailyMessage, new Color(0, 0.6f, 1), NotificationIcon.Bell);
		}

		currentDayOfWeek = (int)MonoBehaviourSingleton<TimeManager>.instance.GetCurrentDayofWeek();

		// Comeback reminder: the time to the next day boundary plus four more days lands on day
		// five, at that day's weekday or weekend time.
		RemainSeconds = 0;
		// +5 day delayed
		if ((currentDayOfWeek + 5) % 7 == 0 || (currentDayOfWeek + 5) % 7 == 6)
		{
			RemainSeconds = MonoBehaviourSingleton<TimeManager>.instance.GetNextDayRemainTime() + weekendNotifyTime + (86400 * 4);
		}
		else
		{
			RemainSeconds = MonoBehaviourSingleton<TimeManager>.instance.GetNextDayRemainTime() + workDayNotifyTime + (86400 * 4);
		}
		NotificationManager.Send(TimeSpan.FromSeconds(RemainSeconds), gameName, comebackMessage, new Color(0, 0.6f, 1), NotificationIcon.Bell);

		// +7 day delayed
		if ((currentDayOfWeek + 7) % 7 == 0 || (currentDayOfWeek + 7) % 7 == 6)
		{
			// Second comeback reminder on day seven; (currentDayOfWeek + 7) % 7 is today's weekday
			// value, so today decides weekday or weekend time.
			RemainSeconds = MonoBehaviourSingleton<TimeManager>.instance.GetNextDayRemainTime() + weekendNotifyTime + (86400 * 6);
		}
		else
		{
			RemainSeconds = MonoBehaviourSingleton<TimeManager>.instance.GetNextDayRemainTime() + workDayNotifyTime  + (86400 * 6);
		}
		NotificationManager.Send(TimeSpan.FromSeconds(RemainSeconds), gameName, comebackMessage, new Color(0, 0.6f, 1), NotificationIcon.Bell);
	}

	/// <summary>
	/// Builds a random key and adds a location suffix: the two-letter country code when the lookup
	/// succeeds with one, otherwise "HS". The retry flag is passed through to SetUserKey.
	/// </summary>
	public void CreateUserKey(bool retry = false)
	{
		string userKey = GenerateUserIndex.GenRandomUserKey();

		CountriesFlags.GetLocation(this, (CountriesFlags.LocationData locationData, bool isNetworkError) =>
		{
			if (!isNetworkError)
			{
				if (locationData.countryCode.Length == 2)
				{
					userKey+=locationData.countryCode;
					SetUserKey(userKey, retry);
				}
				else
				{
					SetUserKey(userKey + "HS", retry);
				}
			}
			else
			{
				SetUserKey(userKey + "HS", retry);
			}
		});
	}

	/// <summary>
	/// The key is saved locally before any server check, so it is kept even offline or if the
	/// server never answers.
	/// </summary>
	private void SetUserKey(string userKey, bool retry = false)
	{
		Immortal<UserDataManager>.instance.SetUserKey(userKey);
			
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			RankDataManager.instance.RequestCheckUserKey(userKey, (sendResult, getNickName) =>
			{
				// -1 from the server creates a new key once, since the retry call passes true; 1
				// sets the nickname to "Player" plus the returned value and tells the UI. Any
				// other result leaves things as they are.
				if (sendResult == -1)
				{
					if (!retry)
					{
						CreateUserKey(true);
					}
				}
				else if (sendResult == 1)
				{
					Immortal<UserDataManager>.instance.SetNickName("Player" + getNickName);

					UIMessage message = new UIMessage();
					message.messageID = UIMessageDefine.ChangeNickName;
					MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
				}
			});
		}
	}
}
