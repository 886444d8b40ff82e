// A plain stand-in of the Unity Ads service: every ad plays at once and finishes.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished, Skipped, Failed }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;

		// Every ad finishes at once, so none is ever showing.
		public static bool isShowing { get { return false; } }

		public static void Initialize(string gameId, bool testMode) {
			initialized = true;
			Debug.Log("Ads: initialised game " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool isReady() {
			return initialized;
		}

		public static bool isReady(string zone) {
			return initialized;
		}

		public static void Show(string zone, ShowOptions options) {
			Debug.Log("Ads: showing ad in zone " + (zone ?? "default") + ": Finished");
			if (options != null && options.resultCallback != null) {
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
