// Stand-in for the Google Play Games plug-in's PlayGamesPlatform, the platform behind UnityEngine.Social.
// The player signs in at once; achievements and scores are kept in memory; cloud saves go to SavedGame.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly SavedGameClient savedGame;

		PlayGamesPlatform() { savedGame = new SavedGameClient(user); }

		/// <summary>Achievement id to the last progress reported.</summary>
		public Dictionary<string, double> Achievements { get; } = new Dictionary<string, double>();
		/// <summary>Leaderboard id to the last score reported.</summary>
		public Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

		public ILocalUser localUser { get { return user; } }

		public SavedGameClient SavedGame { get { return savedGame; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievements[achievementID] = progress;
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores[board] = score;
			if (callback != null) callback(true);
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("[achievements] " + string.Join(", ", Achievements.Select(a => a.Key + " " + a.Value)));
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get; private set; } = string.Empty;
		public string userName { get; private set; } = string.Empty;

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			id = "player-1";
			userName = "Player";
			if (callback != null) callback(true);
		}
	}
}
