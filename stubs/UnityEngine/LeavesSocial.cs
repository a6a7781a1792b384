// Stand-in for the engine (UnityEngine): Social and UnityEngine.SocialPlatforms. Social.Active starts as a local
// platform whose user is not signed in; a sign-in service replaces it.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}

	// No account: sign-in and reports answer false, the UIs show nothing.
	internal class Local : ISocialPlatform, ILocalUser {
		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		public void ShowLeaderboardUI() { }
		public void ShowAchievementsUI() { }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
	}
}

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}
