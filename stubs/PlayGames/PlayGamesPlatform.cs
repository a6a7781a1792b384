// Stand-in for Google Play Games sign-in (GooglePlayGames): sign-in succeeds unless failSignIn is set;
// it keeps the UIs opened and what was reported (only while signed in) for a run to read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
	public class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; internal set; }

		/// <summary>
		/// Sign-in answers at once and synchronously, while the plugin's sign-in runs
		/// asynchronously and calls back later.
		/// </summary>
		public void Authenticate(Action<bool> callback) {
			authenticated = !PlayGamesPlatform.failSignIn;
			callback?.Invoke(authenticated);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform {
		public static bool DebugLogEnabled;
		public static bool failSignIn;
		public static PlayGamesPlatform Instance;

		public string defaultLeaderboard;
		public int leaderboardUIShown, achievementsUIShown;
		public Dictionary<string, double> progress = new Dictionary<string, double>();
		PlayGamesLocalUser user = new PlayGamesLocalUser();

		public ILocalUser localUser { get { return user; } }

		/// <summary>
		/// The configuration is ignored here, while the plugin builds its client from it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
			if (Instance == null) {
				Instance = new PlayGamesPlatform();
			}
		}

		public static PlayGamesPlatform Activate() {
			if (Instance == null) {
				Instance = new PlayGamesPlatform();
			}
			Social.Active = Instance;
			return Instance;
		}

		public void SetDefaultLeaderboardForUI(string lbid) { defaultLeaderboard = lbid; }
		public void SignOut() { user.authenticated = false; }
		public void ShowLeaderboardUI() { leaderboardUIShown++; }
		public void ShowAchievementsUI() { achievementsUIShown++; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (user.authenticated) {
				this.progress[achievementID] = progress;
			}
			callback?.Invoke(user.authenticated);
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class PlayGamesClientConfiguration {
		public class Builder {
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}
