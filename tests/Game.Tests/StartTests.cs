using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start through the player's loop: the engine stand-in runs the project's own start.
public class StartTests
{
	[Fact]
	public void ANewUserGetsPastTheLogoIntoSceneOneAndGameManagerStarts()
	{
		using var run = new GameRun();
		Assert.True(run.Logged("BannerManager ShowLogo True"));
		Assert.True(run.Logged("SceneManager: loaded scene 1"));
		Assert.True(run.Logged("StartInit End"));
		Assert.True(GameManager.instance.InitReady);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.DoesNotContain(run.Log, l => l.StartsWith("Exception"));
	}

	[Fact]
	public void InitLoadingsTwoSecondsAreGameSecondsThatTimeScaleStretches()
	{
		using var run = new GameRun();
		run.Player.Start();
		Time.timeScale = 0.5f;
		run.Player.Wait(3.5f);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		run.Player.Wait(1f);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void InstantiateRemapsReferencesInsideTheClone()
	{
		using var run = new GameRun();
		var items = UIManager.instance.GetComponentsInChildren<UIScrollItem_Character>(true).Where(i => i.name.EndsWith("(Clone)")).ToList();
		Assert.NotEmpty(items);
		foreach (UIScrollItem_Character item in items)
		{
			var select = (GameObject)typeof(UIScrollItem_Character).GetField("select", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(item);
			Assert.Same(item.transform, select.transform.parent);
		}
	}

	[Fact]
	public void PlayerPrefsWrittenBeforeARestartAreReadAfterIt()
	{
		using var run = new GameRun();
		string save = PlayerPrefs.GetString("NinjaBattleUserData", "");
		PlayerPrefs.SetInt("CurrentRankSeasonNo", 42);
		run.Restart();
		Assert.Equal(42, PlayerPrefs.GetInt("CurrentRankSeasonNo", -1));
		Assert.Equal(save, PlayerPrefs.GetString("NinjaBattleUserData", ""));
	}
}
