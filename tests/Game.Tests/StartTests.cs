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
}
