// A plain stand-in of the Facebook sign-in and sharing service: logins are granted with the
// permissions asked for, and every share is posted.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public interface ILoginResult {
		bool Cancelled { get; }
		string Error { get; }
	}

	public interface IShareResult {
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	public class AccessToken {
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }

		internal AccessToken(string userId, IEnumerable<string> permissions) {
			UserId = userId;
			Permissions = permissions;
		}
	}

	public static class FB {
		static bool initialized;
		static int posts;

		public static bool IsInitialized { get { return initialized; } }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
			initialized = true;
			Debug.Log("Facebook: initialised");
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp() {
			Debug.Log("Facebook: app activated");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback) {
			List<string> granted = new List<string>(permissions ?? new string[0]);
			AccessToken.CurrentAccessToken = new AccessToken("10001", granted);
			Debug.Log("Facebook: logged in user 10001 with " + string.Join(", ", granted));
			if (callback != null) {
				callback(new Result());
			}
		}

		public static void LogOut() {
			AccessToken.CurrentAccessToken = null;
			Debug.Log("Facebook: logged out");
		}

		/// <summary>
		/// Posts at once with no share dialog, so the result never reports Cancelled or an Error,
		/// unlike the Facebook SDK, where the user can cancel the dialog.
		/// </summary>
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, Action<IShareResult> callback) {
			posts++;
			Result result = new Result();
			result.PostId = "post-" + posts;
			Debug.Log("Facebook: shared " + contentURL + " \"" + contentTitle + "\" as " + result.PostId);
			if (callback != null) {
				callback(result);
			}
		}

		class Result : ILoginResult, IShareResult {
			public bool Cancelled { get; set; }
			public string Error { get; set; }
			public string PostId { get; set; }
		}
	}
}
