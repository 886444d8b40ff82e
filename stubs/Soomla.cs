// A plain stand-in of the Soomla Profile social service: log-ins always succeed and every story
// is posted.
using UnityEngine;

namespace Soomla {
	public abstract class Reward {
		public string ID;
		public string Name;
	}

	public class BadgeReward : Reward {
		public BadgeReward(string id, string name) {
			ID = id;
			Name = name;
		}
	}
}

namespace Soomla.Profile {
	public enum Provider { FACEBOOK, TWITTER }

	public enum SocialActionType { UPDATE_STORY }

	public class UserProfile {
		public Provider Provider;

		public override string ToString() {
			return "UserProfile(" + Provider + ")";
		}
	}

	public delegate void SocialActionDelegate(Provider provider, SocialActionType actionType, string payload);
	public delegate void SocialActionFailedDelegate(Provider provider, SocialActionType actionType, string message, string payload);
	public delegate void LoginFailedDelegate(Provider provider, string message, bool autoLogin, string payload);
	public delegate void LoginFinishedDelegate(UserProfile userProfile, bool success, string payload);

	public static class ProfileEvents {
#pragma warning disable 0067 // subscribed by the game, never raised here
		public static event SocialActionDelegate OnSocialActionStarted;
		public static event SocialActionDelegate OnSocialActionCancelled;
		public static event SocialActionFailedDelegate OnSocialActionFailed;
		public static event SocialActionDelegate OnSocialActionFinished;
		public static event LoginFailedDelegate OnLoginFailed;
		public static event LoginFinishedDelegate OnLoginFinished;
#pragma warning restore 0067

		internal static void StoryPosted(Provider provider, string payload) {
			if (OnSocialActionStarted != null) {
				OnSocialActionStarted(provider, SocialActionType.UPDATE_STORY, payload);
			}
			if (OnSocialActionFinished != null) {
				OnSocialActionFinished(provider, SocialActionType.UPDATE_STORY, payload);
			}
		}

		internal static void LoginFinished(UserProfile profile, string payload) {
			if (OnLoginFinished != null) {
				OnLoginFinished(profile, true, payload);
			}
		}
	}

	public static class SoomlaProfile {
		static int loggedIn; // one bit per provider

		public static void Initialize() {
			Debug.Log("Profile: initialised");
		}

		public static bool IsLoggedIn(Provider provider) {
			return (loggedIn & (1 << (int)provider)) != 0;
		}

		public static void Login(Provider provider, string payload, Reward reward) {
			loggedIn |= 1 << (int)provider;
			Debug.Log("Profile: logged in to " + provider + Given(reward));
			UserProfile profile = new UserProfile();
			profile.Provider = provider;
			ProfileEvents.LoginFinished(profile, payload);
		}

		/// <summary>
		/// Posts at once and ignores customMessage, with no confirmation dialog, unlike Soomla
		/// Profile, which asks the player first.
		/// </summary>
		public static void UpdateStoryWithConfirmation(Provider provider, string message, string name, string caption, string description,
				string link, string pictureUrl, string payload, Reward reward, string customMessage) {
			Debug.Log("Profile: story on " + provider + ": " + string.Join(" | ", message, name, caption, description, link, pictureUrl)
				+ Given(reward));
			ProfileEvents.StoryPosted(provider, payload);
		}

		/// <summary>
		/// The reward is only named in the log and nothing records it as given, unlike Soomla,
		/// which gives the reward after the action succeeds.
		/// </summary>
		static string Given(Reward reward) {
			return reward == null ? "" : ", reward " + reward.ID + " (" + reward.Name + ") given";
		}
	}
}
