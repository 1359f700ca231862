/*
 * Exercises sign-in, cloud save and load, achievements, match recording, the downloaded game
 * config and push messages, each through a lobby run. SignedIn opens the settings and taps the
 * sign-in button. Several checks read the run's log for the calls the services made. The config
 * tests serve a CSV from a temporary directory through a local SheetServer that stands in for the
 * sheet host.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Play Games sign-in and saved games, achievements and remote tuning, on their stand-ins.
public class ServiceTests
{
	static GameRun SignedIn()
	{
		var run = GameRun.InLobby();
		// Opens the settings popup and calls its sign-in handler, allowing two seconds for the
		// callback.
		run.Do("tap Main_Setting", "UIPopup_Setting.OnGooglePlay", "wait 2");
		return run;
	}

	static bool Shows(string line) { return Player.Screen().Split(Environment.NewLine).Contains(line); }

	[Fact]
	public void TheSettingsSignInCompletesWithTrueAndASecondTapSignsOut()
	{
		using var run = SignedIn();
		Assert.True(run.Logged("LoginCallBackGPGS True"));
		Assert.True(GooglePlayGame.instance.IsLogin());
		Assert.NotNull(GameObject.Find("ButtonSave")); // the save/load panel shows once signed in
		// A second call on the same handler signs out and hides the save panel.
		run.Do("UIPopup_Setting.OnGooglePlay");
		Assert.False(GooglePlayGame.instance.IsLogin());
		Assert.Null(GameObject.Find("ButtonSave"));
	}

	[Fact]
	public void ACloudSaveThenAChangeThenALoadGivesBackTheSavedGold()
	{
		using var run = SignedIn();
		// AddGold returns the new balance, which is the value the load must restore.
		int saved = UserDataManager.instance.AddGold(500);
		run.Do("tap ButtonSave", "wait 1");
		Assert.True(run.Logged("PlayGames SavedGame CommitUpdate jumpingninabattle_save"));
		run.Do("UIPopup_Notice.OnOK");
		// Gold added after the save must be undone by the load.
		UserDataManager.instance.AddGold(777);
		run.Do("tap ButtonLoad", "UIPopup_Notice.OnOK", "wait 1");
		Assert.True(run.Logged("PlayGames SavedGame ReadBinaryData jumpingninabattle_save"));
		Assert.Equal(saved, UserDataManager.instance.GetGold());
		// ClosePopup is called until it returns false, so every popup is closed before the gold
		// text is read.
		while (UIManager.instance.GetPopup.ClosePopup()) { }
		run.Do("wait 1");
		Assert.True(Shows("Text_Gold: " + saved));
	}

	[Fact]
	public void AnAchievementIsReportedWhenItsRecordReachesItsTableRow()
	{
		using var run = SignedIn();
		// A record of 9 reports nothing; one more brings it to 10, and that report carries 100.
		UserDataManager.instance.UpdateAchievementRecord(AchieveType.HitEnemy, 9);
		Assert.False(run.Logged("ReportProgress achievement_hit_enemy"));
		UserDataManager.instance.UpdateAchievementRecord(AchieveType.HitEnemy, 1);
		Assert.True(run.Logged("ReportProgress achievement_hit_enemy 100"));
	}

	[Fact]
	public void TheLastRoundIsRecordedAndTheResultSharesTheGif()
	{
		using var run = GameRun.InLobby();
		RankTests.PlayBattle(run);
		Assert.True(run.Logged("Megacool StopRecording"));
		// The share tap after a played battle must log the share and its message.
		run.Do("tap ShareUI");
		Assert.True(run.Logged("Megacool Share"));
		Assert.True(run.Logged("Watch my ninja duel!"));
	}

	[Fact]
	public void TheHourlyDownloadFromTheSheetSetsTheRankScoresAndTheSameHourUsesTheCachedText()
	{
		string sheets = Directory.CreateTempSubdirectory("sheets").FullName;
		File.WriteAllText(Path.Combine(sheets, "game-config.csv"), "Config,Value\nRankScore_Mode_Battle,35\nRankScore_Mode_TagMatch3VS3,70\nMaxRankPage,4\n");
		var sheetServer = new SheetServer(0, sheets);
		sheetServer.Start();
		// Maps the sheet host to the local server for this run.
		using var run = GameRun.InLobby(null, "docs.google.com=" + sheetServer.Url);
		// The server is stopped and the files deleted before the restart, so the restart can only
		// use the text cached in the same hour.
		sheetServer.Stop();
		Directory.Delete(sheets, true);
		run.Restart();
		Assert.False(run.Logged("Error downloading"));
		Assert.Equal(35, GameConfig.instance.GetRankScore(GameManager.GameMode.Mode_Battle, 0));
		// The second argument picks the team size: 3 reads the row RankScore_Mode_TagMatch3VS3.
		Assert.Equal(70, GameConfig.instance.GetRankScore(GameManager.GameMode.Mode_TagMatch, 3));
		Assert.Equal(4, GameConfig.instance.RankingMaxPage);
	}

	[Fact]
	public void AFailedDownloadIsNotKeptAsTheHoursSoTheNextStartDownloadsTheSheet()
	{
		string sheets = Directory.CreateTempSubdirectory("sheets").FullName;
		var sheetServer = new SheetServer(0, sheets);
		sheetServer.Start();
		using var run = GameRun.InLobby(null, "docs.google.com=" + sheetServer.Url);
		Assert.True(run.Logged("Error downloading")); // the document is not there yet
		File.WriteAllText(Path.Combine(sheets, "game-config.csv"), "Config,Value\nRankScore_Mode_Battle,35\n");
		// The failed download was not cached, so this restart downloads the file written just
		// before it.
		run.Restart();
		sheetServer.Stop();
		Directory.Delete(sheets, true);
		Assert.Equal(35, GameConfig.instance.GetRankScore(GameManager.GameMode.Mode_Battle, 0));
	}

	[Fact]
	public void ThePushServiceHandsATokenAtTheStartAndAPushedMessageIsLogged()
	{
		using var run = GameRun.InLobby();
		Assert.True(run.Logged("Received Registration Token"));
		// A pushed message from the sender tester must be logged with its sender.
		run.Do("push tester");
		Assert.True(run.Logged("Received a new message from: tester"));
	}
}
