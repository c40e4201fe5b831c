// A plain stand-in for the Play Games service: one page of a leaderboard, as LoadScores answers it.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		public bool Valid { get; internal set; }
		public IScore[] Scores { get; internal set; } = new IScore[0];
		public IScore PlayerScore { get; internal set; }
	}
}
