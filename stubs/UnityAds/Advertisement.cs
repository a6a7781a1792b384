// Stand-in for the Unity Ads service (UnityEngine.Advertisements): ads are ready once initialized, show
// nothing, and answer nextResult: Finished, as a user watching to the end would, unless a test sets Skipped or Failed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static string gameId;
		public static bool isInitialized;
		public static ShowResult nextResult = ShowResult.Finished;
		public static List<string> shownPlacements = new List<string>();

		public static void Initialize(string appId) {
			gameId = appId;
			isInitialized = true;
		}

		public static bool IsReady() { return isInitialized; }
		public static bool IsReady(string placementId) { return isInitialized; }

		public static void Show(string placementId) { Show(placementId, null); }

		public static void Show(string placementId, ShowOptions showOptions) {
			shownPlacements.Add(placementId);
			showOptions?.resultCallback?.Invoke(nextResult);
		}
	}
}
