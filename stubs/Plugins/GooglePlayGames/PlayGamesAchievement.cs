/*
 * Stand-in for the Google Play Games plugin's PlayGamesAchievement: one achievement as
 * LoadAchievements gives it back.
 */
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesAchievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100; } }
	}
}
