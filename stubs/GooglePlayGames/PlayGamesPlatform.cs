// A plain stand-in for the Play Games sign-in and leaderboard service, built into the game as the
// plugin's source would be. Leaderboards are held in memory; every answer of the service comes on a
// later frame, as a reply over the network would, never inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		class Profile : IUserProfile
		{
			public string userName { get; set; }
			public string id { get; set; }
		}

		class LocalUser : Profile, ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				Instance.Answer(() => {
					authenticated = !Instance.offline;
					callback(authenticated);
				});
			}
		}

		class Score : IScore
		{
			public long value { get; set; }
			public int rank { get; set; }
			public string userID { get; set; }
		}

		/// <summary>Runs the service's answers from the Update of a hidden object that survives level loads.</summary>
		class Answers : MonoBehaviour
		{
			internal readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

			void Update()
			{
				List<KeyValuePair<int, Action>> due = pending.FindAll(a => a.Key < Time.frameCount);
				pending.RemoveAll(a => a.Key < Time.frameCount);
				foreach (KeyValuePair<int, Action> a in due)
				{
					a.Value();
				}
			}
		}

		readonly LocalUser user = new LocalUser { userName = "Player", id = "player" };
		readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		readonly Dictionary<string, string> names = new Dictionary<string, string> { { "player", "Player" } };
		Answers answers;

		/// <summary>Stand-in switch: while set, sign-in fails and the player stays signed out.</summary>
		public bool offline;

		/// <summary>The board the last ShowLeaderboardUI call asked for; "" for all boards.</summary>
		public string shownLeaderboard;

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void SignOut()
		{
			user.authenticated = false;
		}

		/// <summary>Stand-in call: another player's name and score on a board.</summary>
		public void AddScore(string board, string userID, string userName, long score)
		{
			names[userID] = userName;
			Board(board)[userID] = score;
		}

		void Answer(Action answer)
		{
			if (answers == null)
			{
				GameObject go = new GameObject("PlayGamesPlatform");
				GameObject.DontDestroyOnLoad(go);
				answers = go.AddComponent<Answers>();
			}
			answers.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
		}

		Dictionary<string, long> Board(string board)
		{
			if (!boards.ContainsKey(board))
			{
				boards[board] = new Dictionary<string, long>();
			}
			return boards[board];
		}

		/// <summary>Every board holds times, lower is better, so the player's lower score is kept.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool posted = user.authenticated;
			if (posted)
			{
				long best;
				if (!Board(board).TryGetValue(user.id, out best) || score < best)
				{
					Board(board)[user.id] = score;
				}
			}
			Answer(() => callback(posted));
		}

		/// <summary>The page is read when the answer comes, so a player signed out by then gets an invalid one.</summary>
		public void LoadScores(string board, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			Answer(() => {
				List<Score> rows = new List<Score>();
				foreach (KeyValuePair<string, long> entry in Board(board))
				{
					rows.Add(new Score { value = entry.Value, userID = entry.Key });
				}
				rows.Sort((a, b) => a.value.CompareTo(b.value));
				for (int i = 0; i < rows.Count; i++)
				{
					rows[i].rank = i + 1;
				}
				Score mine = rows.Find(r => r.userID == user.id);
				LeaderboardScoreData data = new LeaderboardScoreData();
				data.Valid = user.authenticated && (start == LeaderboardStart.TopScores || mine != null);
				if (data.Valid)
				{
					int first = start == LeaderboardStart.TopScores ? 0 : Math.Max(0, rows.IndexOf(mine) - (rowCount - 1) / 2);
					data.Scores = rows.GetRange(first, Math.Min(rowCount, rows.Count - first)).ToArray();
					data.PlayerScore = mine;
				}
				callback(data);
			});
		}

		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
			IUserProfile[] profiles = Array.ConvertAll(userIds, id => (IUserProfile)new Profile {
				id = id, userName = names.ContainsKey(id) ? names[id] : "" });
			Answer(() => callback(profiles));
		}

		public void ShowLeaderboardUI()
		{
			ShowLeaderboardUI("");
		}

		public void ShowLeaderboardUI(string board)
		{
			Console.WriteLine("PlayGamesPlatform.ShowLeaderboardUI " + board);
			shownLeaderboard = board;
		}
	}
}
