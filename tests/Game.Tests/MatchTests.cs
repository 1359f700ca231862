/*
 * Plays whole matches from the lobby by tapping handlers, then checks the game state, the rewards
 * and the UI after the match. Each test gets its own run from a new class instance, which Dispose
 * ends. Start seeds Unity's random generator, taps the setup handlers and the start button, then
 * requires the play state. Fight then taps attack handlers every half second until the result
 * popup appears or the test's own condition holds. A fixed seed per test keeps the random parts of
 * a fight repeatable, so the reward checks can expect one outcome.
 */
using System;
using UnityEngine;
using Xunit;

// Matches played from the lobby as a player plays them: the mode, the character, Start, then the
// attack buttons every half second until the result popup shows.
public sealed class MatchTests : IDisposable
{
	readonly GameRun run = GameRun.InLobby();

	public void Dispose() { run.Dispose(); }

	/// <summary>
	/// Picks the 1-on-1 mode, selects player 1, moves the list right and selects player 2, so the
	/// two sides take different characters.
	/// </summary>
	static readonly string[] OneOnOne = { "UILobbyRight.OnGameMode1on1", "UICharacterSelect.OnSelectCharacterP1", "UIScrollView_Character.OnSelectRight", "UICharacterSelect.OnSelectCharacterP2" };

	static bool Shown<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>() != null; }

	static PlayCharacter Fighter(string side) { return GameObject.Find(side).GetComponent<PlayCharacter>(); }

	/// <summary>
	/// A chest type the user has none of reads as 0 instead of null.
	/// </summary>
	static int Chests(int no) { UserChestInfo info = UserDataManager.instance.GetUserChestInfo(no); return info == null ? 0 : info.amount; }

	void Start(int seed, params string[] taps)
	{
		// Seeding before any tap makes the match's random choices repeat for the same seed.
		UnityEngine.Random.InitState(seed);
		foreach (string tap in taps)
		{
			run.Do(tap, "wait 0.5");
		}
		run.Do("UILobbyLeft.OnStartPlay", "wait 4");
		// Four seconds after Start the match must already be in play.
		Assert.Equal(GamePlayManager.GameState.play, GamePlayManager.instance.GetCurrentGameState);
	}

	// taps until the result popup shows, or `until` holds
	void Fight(Func<bool> until, params string[] taps)
	{
		// The loop runs at most 1200 rounds of half a second, about 600 seconds of play, so a
		// match that never ends stops the loop instead of hanging the test.
		for (int i = 0; i < 1200 && !Shown<UIPopup_GameResult>() && !until(); i++)
		{
			run.Do(taps);
			run.Do("wait 0.5");
		}
	}

	/// <summary>
	/// Without a condition, this fights until the result popup appears or the round limit is
	/// reached.
	/// </summary>
	void Fight(params string[] taps) { Fight(() => false, taps); }

	[Fact]
	public void BattleEndsWithAWinnerTheResultAndItsRewardSaved()
	{
		int gold = UserDataManager.instance.GetGold();
		Start(1, "UILobbyRight.OnGameModeBattle", "UICharacterSelect.OnSelectCharacter");
		Fight("UIPlay.OnAttack_PlayerRed", "UIPlay.OnSkill01_PlayerBlue");
		Assert.True(Shown<UIPopup_GameResult>());
		bool won = Player.Screen().Contains("Text: WIN");
		// A win pays 100 gold and a loss pays 30; the result text on screen decides which amount
		// is expected.
		Assert.Equal(gold + (won ? 100 : 30), UserDataManager.instance.GetGold());
		Assert.True(run.Logged("Megacool StartRecording"));
		run.Do("UIPopup_GameResult.OnExit", "wait 1");
		Assert.False(Shown<UIPlay>());
		Assert.Contains("Text_Gold: " + UserDataManager.instance.GetGold(), Player.Screen());
		// After a restart the same total must be read back, which shows that the reward was saved.
		run.Restart();
		Assert.Equal(gold + (won ? 100 : 30), UserDataManager.instance.GetGold());
	}

	[Fact]
	public void OneOnOneEndsWithTheWinReward()
	{
		int gold = UserDataManager.instance.GetGold();
		Start(2, OneOnOne);
		Fight("UIPlay.OnAttack_PlayerRed", "UIPlay.OnAttack_PlayerBlue");
		Assert.True(Shown<UIPopup_GameResult>());
		// With seed 2 the expected outcome is a win worth 50 gold.
		Assert.Equal(gold + 50, UserDataManager.instance.GetGold());
	}

	[Fact]
	public void ClearingWorldTourRound1GrantsItsRewardAndOpensRound2()
	{
		int gold = UserDataManager.instance.GetGold();
		int chests = Chests(1);
		Start(3, "UILobbyRight.OnGameModeWorldTour", "UIScrollItem_WorldTourRound.OnStartGame", "UICharacterSelect.OnSelectCharacter");
		Fight("UIPlay.OnAttack_PlayerRed");
		// Clearing round 1 must set the current round to 2, pay 100 gold and add one chest of type
		// 1.
		Assert.Equal(2, UserDataManager.instance.GetCurrentWorldTourRoundNo());
		Assert.Equal(gold + 100, UserDataManager.instance.GetGold());
		Assert.Equal(chests + 1, Chests(1));
		run.Do("UIPopup_GameResult.OnClaimChest", "wait 3", "UIPopup_GameResult.OnExit", "wait 1");
		Assert.False(Shown<UIPlay>());
	}

	static readonly string[] WorldTourRound1 = { "UILobbyRight.OnGameModeWorldTour", "UIScrollItem_WorldTourRound.OnStartGame", "UICharacterSelect.OnSelectCharacter" };

	// round 1 is fought on stage 1, which stands still through the countdown
	[Fact]
	public void AWorldTourRoundIsFoughtOnItsStageWhichStandsStillUntilTheStart()
	{
		Start(3, WorldTourRound1);
		Assert.NotNull(GameObject.Find("Stage_0"));
		// Leaves the first match through the pause menu and sets up round 1 again.
		run.Do("tap Button_Pause", "tap Button_Exit", "wait 1");
		foreach (string tap in WorldTourRound1) run.Do(tap, "wait 0.5");
		// One second after Start falls inside the countdown, when the stage animation must not be
		// playing.
		run.Do("UILobbyLeft.OnStartPlay", "wait 1");
		Assert.False(GameObject.Find("Stage_0").GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void TagMatchEndsAndSetsItsCooldown()
	{
		// Selects one character, passes through the upgrade page and back, then moves right and
		// selects a second character.
		Start(4, "UILobbyRight.OnGameModeTagMatch", "UICharacterSelect.OnSelectCharacter", "UICharacterSelect.OnUpgrade", "UILobbyLeft.OnBack", "UIScrollView_Character.OnSelectRight", "UICharacterSelect.OnSelectCharacter");
		Fight("UIPlay.OnAttack_PlayerRed");
		Assert.True(Shown<UIPopup_GameResult>());
		Assert.True(UserDataManager.instance.TagMatchRefreshTime > 0);
	}

	[Fact]
	public void ReviveRestoresThreeQuartersOfTheHP()
	{
		// Ten gems are added, and the two revives must spend exactly those gems.
		UserDataManager.instance.AddGem(10);
		int gems = UserDataManager.instance.GetGem();
		Start(5, "UILobbyRight.OnGameModeBattle", "UICharacterSelect.OnSelectCharacter");
		for (int revive = 0; revive < 2; revive++)
		{
			// Fights until the revive popup shows, then revives. Each revive must bring the blue
			// fighter's HP ratio to 75, checked to one decimal place.
			Fight(Shown<UIPopup_Revive>);
			run.Do("UIPopup_Revive.OnRevive", "wait 0.1");
			Assert.Equal(75f, Fighter("PlayerBlue").CurrentHPRatio, 1);
		}
		Assert.Equal(gems - 10, UserDataManager.instance.GetGem());
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestartsIt()
	{
		Start(6, "UILobbyRight.OnGameModeBattle", "UICharacterSelect.OnSelectCharacter");
		run.Do("tap Button_Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("Text: 暂停", Player.Screen());
		run.Do("tap Button_Continue");
		Assert.Equal(1f, Time.timeScale);
		// Exiting from the pause menu must also set the time scale back to 1 and leave the play
		// screen.
		run.Do("tap Button_Pause", "tap Button_Exit", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shown<UIPlay>());
	}

	[Fact]
	public void TheHPItemDropsWhenTheGapGrowsAndHeals30()
	{
		Start(4, OneOnOne);
		PlayCharacter blue = Fighter("PlayerBlue"), red = Fighter("PlayerRed");
		// Both sides attack until the HP item appears; by then the two HP ratios must differ by at
		// least 40.
		Fight(() => GameObject.Find("Item_HP") != null, "UIPlay.OnAttack_PlayerRed", "UIPlay.OnAttack_PlayerBlue");
		Assert.True(Math.Abs(blue.CurrentHPRatio - red.CurrentHPRatio) >= 40);
		bool healed = false;
		// Runs up to 4000 steps of 0.05 seconds, with red attacking on every 10th step and blue 5
		// steps later, while watching for a heal.
		for (int i = 0; i < 4000 && !healed && !Shown<UIPopup_GameResult>(); i++)
		{
			float blueHP = blue.CurrentHP, redHP = red.CurrentHP;
			bool playing = GamePlayManager.instance.GetCurrentGameState == GamePlayManager.GameState.play;
			run.Do(i % 10 == 0 ? "UIPlay.OnAttack_PlayerRed" : i % 10 == 5 ? "UIPlay.OnAttack_PlayerBlue" : "wait 0", "wait 0.05");
			// A step counts as the heal only if the game was in play both before and after it and
			// one fighter's HP rose by exactly 30. This keeps HP changes across a state change
			// from being taken for the item.
			healed = playing && GamePlayManager.instance.GetCurrentGameState == GamePlayManager.GameState.play && (blue.CurrentHP == blueHP + 30 || red.CurrentHP == redHP + 30);
		}
		Assert.True(healed);
	}

	// the play-test scene plays its configured match straight away
	[Fact]
	public void ThePlayTestScenePlaysItsConfiguredMatch()
	{
		run.Restart(2);
		run.Do("wait 2");
		// No lobby taps are made here: after the restart the game manager must be the play-test
		// subtype and the match must already be in play.
		Assert.IsType<PlayTestGameManager>(GameManager.instance);
		Assert.Equal(GamePlayManager.GameState.play, GamePlayManager.instance.GetCurrentGameState);
		Fight("UIPlay.OnAttack_PlayerRed");
		Assert.True(Shown<UIPopup_GameResult>());
	}
}
