/*
 * Checks registration, score ranking, the ranking popup, seasons and nickname changes against a
 * RankServer that is started for each test and stopped in Dispose. Scores are sent either directly
 * through RankDataManager with SendBattleWin or by playing a battle. Some tests open a second run,
 * or restart one, to see what the server kept. Shows matches whole lines of the screen text, so a
 * check for one value cannot pass on a longer one.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rankings against the rank server's stand-in on a free loopback port.
public class RankTests : IDisposable
{
	readonly RankServer server = new RankServer(0, 5);

	public RankTests() { server.Start(); }
	public void Dispose() { server.Stop(); }

	// as GamePlayManager.SendRankingScore sends a won battle's points
	static void SendBattleWin(GameRun run)
	{
		// The rank points for a won battle come from GameConfig, so the test follows the
		// configured value; the later tests expect 10.
		int score = GameConfig.instance.GetRankScore(GameManager.GameMode.Mode_Battle, 1);
		RankDataManager.instance.RequestSendScore(UserDataManager.instance.GetFullUserKey(), score);
		// Gives the request half a second before the rank is read.
		run.Player.Wait(0.5f);
	}

	// a battle from the lobby, tapping attack and skill until the result shows
	internal static void PlayBattle(GameRun run)
	{
		UnityEngine.Random.InitState(1);
		run.Do("UILobbyRight.OnGameModeBattle", "wait 0.5", "UICharacterSelect.OnSelectCharacter", "wait 0.5", "UILobbyLeft.OnStartPlay", "wait 4");
		for (int i = 0; i < 1200 && UnityEngine.Object.FindObjectOfType<UIPopup_GameResult>() == null; i++)
		{
			run.Do("UIPlay.OnAttack_PlayerRed", "UIPlay.OnSkill01_PlayerBlue", "wait 0.5");
		}
	}

	/// <summary>
	/// Matches whole lines only, so "RankText: 4" would not match a line reading "RankText: 40".
	/// </summary>
	static bool Shows(string line) { return Player.Screen().Split(Environment.NewLine).Contains(line); }

	[Fact]
	public void AfterTheTutorialANewPlayerIsRegisteredWithAnIdAndNamedAfterIt()
	{
		using var run = GameRun.InLobby(server.Url);
		// The new player's user key must be 12 characters long, and the default name must be
		// Player1.
		Assert.Equal(12, UserDataManager.instance.GetUserKey().Length);
		Assert.Equal("Player1", UserDataManager.instance.GetNickName());
		Assert.True(Shows("NickNameText: Player1"));
		Assert.True(server.StateCount(2) > 0);
	}

	[Fact]
	public void ScoresRankPlayersInScoreOrderAndTheLobbyShowsMyRankAndPoints()
	{
		using var first = GameRun.InLobby(server.Url);
		SendBattleWin(first);
		Assert.Equal(1, RankDataManager.instance.GetMyRank);
		// A second player sends two wins, 20 points, and passes the first player's 10.
		using (var second = GameRun.InLobby(server.Url))
		{
			SendBattleWin(second);
			SendBattleWin(second);
			Assert.Equal(1, RankDataManager.instance.GetMyRank);
			Assert.Equal(20, RankDataManager.instance.GetMyScore);
		}
		// The first run is restarted, reads its rank again and now stands second.
		first.Restart();
		Assert.Equal(2, RankDataManager.instance.GetMyRank);
		Assert.True(Shows("MyRankText: #2"));
		Assert.True(Shows("Text_RankPoint: 10"));
	}

	[Fact]
	public void TheRankingPopupListsThePagesUpToTheConfiguredMaximum()
	{
		using var run = GameRun.InLobby(server.Url);
		for (int i = 1; i <= 45; i++)
		{
			// Each rival key ends in the Base64 of the rival's name, and the popup is expected to
			// show that name, such as Rival45.
			string rival = "RIVAL" + i.ToString("D5") + "US" + Convert.ToBase64String(Encoding.UTF8.GetBytes("Rival" + i));
			// Rivals score 101 to 145, all above the player's 10.
			RankDataManager.instance.RequestSendScore(rival, 100 + i);
		}
		SendBattleWin(run);
		run.Do("tap Button_Ranking", "wait 1");
		// Only cloned rows are counted, which leaves out the template item; 46 scores are sent,
		// but only 40 rows are listed.
		var rows = UnityEngine.Object.FindObjectsOfType<UIScrollItem_RankItem>().Where(r => r.name.EndsWith("(Clone)")).ToList();
		Assert.Equal(40, rows.Count); // GameConfig's MaxRankPage 2: pages 0 and 1
		Assert.True(Shows("UserNameText: Rival45"));
		// The last listed row is rank 40.
		Assert.True(Shows("RankText: 40"));
		Assert.True(Shows("ScoreText: 10")); // my own row
	}

	[Fact]
	public void ABattlesEndSendsItsScoreAndTheResultAndTheLobbyShowTheRank()
	{
		using var run = GameRun.InLobby(server.Url);
		PlayBattle(run);
		Assert.True(Shows("RankNew: #1"));
		run.Do("UIPopup_GameResult.OnExit", "wait 1");
		Assert.True(Shows("MyRankText: #1"));
	}

	[Fact]
	public void ANewSeasonOpensThePopupWithThePreviousSeasonsRank()
	{
		using var run = GameRun.InLobby(server.Url);
		Assert.True(Shows("TxtRank: -")); // a first season number seen: no rank before it
		SendBattleWin(run);
		run.Restart();
		Assert.False(UIManager.instance.GetComponentsInChildren<UIPopup_NewSeason>().Any());
		server.Command("season"); // as the operator types it
		run.Restart();
		// After the season command, the saved season number must be 6 and the popup must show rank
		// 1 from the season before.
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentRankSeasonNo", -1));
		Assert.True(Shows("TxtRank: 1"));
		run.Do("tap NewSeason_OK");
		Assert.False(Shows("TxtRank: 1"));
	}

	[Fact]
	public void ATypedNicknameIsKeptOnlyWhenTheServerTakesItAndOnlyOnce()
	{
		using var run = GameRun.InLobby(server.Url);
		SendBattleWin(run);
		run.Do("tap NickName");
		Assert.True(Shows("inputNickName: Player1"));
		run.Do("tap NickName_Cancel");
		Assert.False(Shows("inputNickName: Player1"));
		server.Stop();
		// With the server stopped, the rename gets no answer, so the name shown stays Player1.
		run.Do("tap NickName", "type inputNickName Ninja!7", "tap NickName_OK", "wait 1");
		Assert.True(Shows("NickNameText: Player1")); // no answer 1: the old name is set back
		server.Start();
		run.Do("tap NickName", "type inputNickName Ninja!7", "tap NickName_OK", "wait 1");
		// The '!' is dropped: Ninja!7 is kept as Ninja7, and the ranking list shows the same name.
		Assert.True(Shows("NickNameText: Ninja7"));
		run.Do("tap Button_Ranking", "wait 1");
		Assert.True(Shows("UserNameText: Ninja7"));
		Assert.True(Shows("RankText: 1"));
		// After a successful rename, the field no longer opens filled with the name.
		run.Do("key Escape", "tap NickName");
		Assert.False(Shows("inputNickName: Ninja7"));
	}

	[Fact]
	public void WithoutAServerEveryRequestEndsInTheErrorPathAndTheLobbyStillComes()
	{
		using var run = GameRun.InLobby();
		// With no server URL, the run must log the rank error, keep the default nickname and rank
		// 0, and still reach the lobby.
		Assert.True(run.Logged("Rank Error"));
		Assert.Equal("玩家", UserDataManager.instance.GetNickName());
		Assert.Equal(0, RankDataManager.instance.GetMyRank);
		Assert.True(Shows("ModeCaption1: Battle"));
		Assert.False(Shows("TxtRank: -")); // no season was read: no new-season popup, none kept
		Assert.Equal(-1, PlayerPrefs.GetInt("CurrentRankSeasonNo", -1));
	}
}
