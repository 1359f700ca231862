/*
 * Leads a new player through every tutorial step by tapping the button each step names. It then
 * checks the rewards and that a restart opens the lobby without the tutorial.
 */
using UnityEngine;
using Xunit;

// A new player's first run, led by the tutorial: each step shows its words, and the player taps the
// button that the step lifts above the blocker.
public class TutorialTests
{
	static void Step(GameRun run, int step, string tap, float wait = 2)
	{
		// Checks the step's text before the tap, so a tap made on the wrong step fails the test.
		Assert.Contains("DescText: Tutorial step " + step + ":", Player.Screen());
		run.Do("tap " + tap, "wait " + wait);
	}

	[Fact]
	public void ANewPlayerIsLedThroughEveryStepAndTheNextStartOpensTheLobby()
	{
		using var run = new GameRun();
		int gold = UserDataManager.instance.GetGold(), gem = UserDataManager.instance.GetGem();
		run.Do("wait 1");
		Step(run, 1, "Main_Button_Mode4");
		Step(run, 2, "Side4_WorldTourRoundItem(Clone)(Clone)");
		Step(run, 3, "ButtonSelect");
		Step(run, 4, "Button_StartPlayAvailable", 8);
		// After eight seconds the time scale must be 0 while step 5 waits for its tap.
		Assert.Equal(0f, Time.timeScale);
		Step(run, 5, "ButtonAttack", 0.5f);
		// Taps red until step 8 appears, at most 200 times; steps 6 and 7 pass without taps from
		// Step.
		for (int i = 0; i < 200 && !Player.Screen().Contains("step 8"); i++)
		{
			run.Do("tap AttackRed", "wait 0.5");
		}
		Step(run, 8, "buttonOpen(Clone)", 3);
		Step(run, 9, "buttonShowAds(Clone)", 6);
		Step(run, 10, "Side4_WorldTourRoundItem(Clone)(Clone)");
		Step(run, 11, "ButtonUpgrade");
		Step(run, 12, "buttonEquip");
		Step(run, 13, "Side1_Back");
		Assert.Contains("DescText: Tutorial step 14:", Player.Screen());
		run.Do("wait 4");
		Assert.True(UserDataManager.instance.GetTutorialFinish());
		Assert.NotNull(UserDataManager.instance.GetSkillInfo(1));
		Assert.Equal(2, UserDataManager.instance.GetCurrentWorldTourRoundNo());
		// The run must end with 600 more gold and 50 more gems than it started with.
		Assert.Equal(gold + 100 + 500, UserDataManager.instance.GetGold());
		Assert.Equal(gem + 50, UserDataManager.instance.GetGem());

		run.Restart();
		Assert.False(GameManager.instance.IsTutorialState);
		string screen = Player.Screen();
		Assert.DoesNotContain("DescText", screen);
		Assert.Contains("ModeCaption4: World Tour", screen);
	}
}
