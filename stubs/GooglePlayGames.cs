// A plain stand-in of the Google Play Games sign-in service: it signs the player in and keeps the
// scores and achievement progress reported to it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		static PlayGamesPlatform instance;
		static bool signedIn;
		static Dictionary<string, double> achievements;
		static Dictionary<string, List<long>> scores;

		public static bool DebugLogEnabled { get; set; }

		// Achievement id to its last reported progress.
		public static Dictionary<string, double> Achievements {
			get { return achievements ?? (achievements = new Dictionary<string, double>()); }
		}

		// Board id to the scores reported to it, in order.
		public static Dictionary<string, List<long>> Scores {
			get { return scores ?? (scores = new Dictionary<string, List<long>>()); }
		}

		public static PlayGamesPlatform Activate() {
			if (instance == null) {
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
			Debug.Log("PlayGames: activated");
			return instance;
		}

		public ILocalUser localUser { get { return new LocalUser(); } }

		public void SignOut() {
			signedIn = false;
			Debug.Log("PlayGames: signed out");
		}

		/// <summary>
		/// Keeps the progress and passes true to the callback even when no player is signed in,
		/// unlike Google Play Games, which fails the call then.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Achievements[achievementID] = progress;
			Debug.Log("PlayGames: achievement " + achievementID + " at " + progress);
			if (callback != null) {
				callback(true);
			}
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
			double progress;
			Achievements.TryGetValue(achievementID, out progress);
			ReportProgress(achievementID, progress + steps, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (!Scores.ContainsKey(board)) {
				Scores[board] = new List<long>();
			}
			Scores[board].Add(score);
			Debug.Log("PlayGames: score " + score + " on " + board);
			if (callback != null) {
				callback(true);
			}
		}

		public void ShowAchievementsUI() {
			Debug.Log("PlayGames: achievements " + string.Join(", ", Achievements));
		}

		public void ShowLeaderboardUI(string board) {
			List<long> list;
			Scores.TryGetValue(board, out list);
			Debug.Log("PlayGames: leaderboard " + board + ": " + (list == null ? "no scores" : string.Join(", ", list)));
		}

		class LocalUser : ILocalUser {
			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback) {
				signedIn = true;
				Debug.Log("PlayGames: signed in");
				if (callback != null) {
					callback(true);
				}
			}
		}
	}
}
