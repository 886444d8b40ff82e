/*
 * Central social-sharing component, reached through the static SharedInstance that Start assigns.
 * Start picks the store link for the platform, initializes Soomla Profile and subscribes logging
 * handlers to six of its events; OnDestroy removes the same six. Share and TweetScore post to
 * Facebook or Twitter through Soomla. If the user is not logged into that provider, they only
 * start a login, so posting takes a second call. Other methods use the Facebook SDK directly for
 * init, login, logout and link sharing, and LikeUsClick and RateUsClick open web pages.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Soomla;
using Soomla.Profile;
using System;

public class SocialManager : MonoBehaviour {

    private const string TWEET_LANGUAGE = "en";
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    private const string TWITTER_ADDRESS_APP = "twitter://twitter.com/intent/tweet";


    string userName;
    List<object> friends;
    Dictionary<string, string> profile;

	/// <summary>
	/// Set in Start, so callers must not use it before this component's Start has run.
	/// </summary>
	public static SocialManager SharedInstance;
	/// <summary>
	/// Store link chosen in Start and used by ShareScore, Share, TweetScore and RateUsClick; it
	/// stays empty until Start runs.
	/// </summary>
	private string link = string.Empty;
	private string link_iOS = "https://itunes.apple.com/us/app/cargo-shalgo/idYOUR_APP_STORE_ID?ls=1&mt=8";
	private string link_Android = "https://play.google.com/store/apps/details?id=com.welvazo.CargoShalgo";
	private string imageUri = "https://files.example/CargoShalgo_Share.png";
    private string link_FB = "https://www.facebook.com/brinevia.pastels/";

    // Use this for initialization
    void Start () {
        
		SharedInstance = this;
		// Every platform other than Android, including the editor, gets the iOS store link.
		if (Application.platform == RuntimePlatform.Android) {
			link = link_Android;
		} else {
			link = link_iOS;
		}

		SoomlaProfile.Initialize ();

		// Each handler added here is removed in OnDestroy; the two lists must stay matched, or the
		// events keep calling into this object after it is destroyed.
		ProfileEvents.OnSocialActionStarted += OnSocialActionStarted;
		ProfileEvents.OnSocialActionCancelled += OnSocialActionCancelled;
		ProfileEvents.OnSocialActionFailed += OnSocialActionFailed;
		ProfileEvents.OnSocialActionFinished += OnSocialActionFinished;
		ProfileEvents.OnLoginFailed += OnLoginFailed;
		ProfileEvents.OnLoginFinished += OnLoginFinished;
    }

	void Awake () {

	}

	void OnDestroy () {
		ProfileEvents.OnSocialActionStarted -= OnSocialActionStarted;
		ProfileEvents.OnSocialActionCancelled -= OnSocialActionCancelled;
		ProfileEvents.OnSocialActionFailed -= OnSocialActionFailed;
		ProfileEvents.OnSocialActionFinished -= OnSocialActionFinished;
		ProfileEvents.OnLoginFailed -= OnLoginFailed;
		ProfileEvents.OnLoginFinished -= OnLoginFinished;
	}

    void InitCallback()
	   {
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// The Facebook SDK passes false while its overlay covers the game; timeScale 0 freezes
	/// time-scaled updates until it reports true.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	void CallFBInit()
	{
		// OnHideUnity is the hide callback that pauses and resumes game time around the SDK's
		// overlay.
		FB.Init(OnInitComplete, OnHideUnity);
	}

	void OnInitComplete()
	{

	}
		
	public void CallFBLogin()
	{
		// Read permissions requested at login; AuthCallback then logs the ones that were granted.
		var perms = new List<string>(){"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions (permissions: perms, callback: AuthCallback);
	}

	void AuthCallback(ILoginResult result) {
		// Checks the global login state rather than the result argument, so any outcome that
		// leaves no session is logged as a cancel.
		if (FB.IsLoggedIn) {
			AccessToken aToken = AccessToken.CurrentAccessToken;
			Debug.Log (aToken.UserId);
			foreach (string perm in aToken.Permissions) {
				Debug.Log (perm);
			}
		} else {
			Debug.Log("User cancelled login");
		}
	}

	void CallFBLogout() {
		FB.LogOut ();
	}

	public void ShareScore()
	{
		FB.ShareLink(new System.Uri(link),
			"Grim To Rampage",
			"OMG! Look at my Score.",
			new System.Uri("http://raldavik.com/jumpingjelly/img-0.png"),
			callback: ShareCallback);
	}

	public void Share(string title, string desc)
	{
		// When not connected it only logs in and posts nothing, so the user has to share again
		// after logging in.
		if(!SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)){
			SoomlaProfile.Login(Provider.FACEBOOK, "", 
				new BadgeReward(
					"loggedIn",
					 "Logged In!"
				 )
			);
		}
		else {

			// desc is passed as both the message and the description, with the app image and store
			// link attached.
			SoomlaProfile.UpdateStoryWithConfirmation (Provider.FACEBOOK, desc, title, "Cargo Shalgo", 
				desc, link, imageUri, "",
				new BadgeReward(
					"sherriff",
					 "Sheriff"), null);
		}	
	}


	void ShareCallback (IShareResult result) {
		// Cancelled and failed shares are logged together; a success is logged with the post id
		// when one comes back.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else if (!String.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("ShareLink success!");
		}
	}

    public void TweetScore(string shareText ){
		if(!SoomlaProfile.IsLoggedIn(Provider.TWITTER)){
			SoomlaProfile.Login(Provider.TWITTER, "", 
				new BadgeReward(
					"loggedIn",
					 "Logged In!"
				)
			);
		}
		else {
			// Twitter gets only the message and the store link; the other story fields are empty.
			SoomlaProfile.UpdateStoryWithConfirmation(Provider.TWITTER, shareText, "", "", "", link, "", "", null, null);
		}

	}

	public void LikeUsClick(){
        Application.OpenURL(link_FB);
	}

	public void RateUsClick()
	{		
		// Opens the platform store page chosen in Start.
		Application.OpenURL(link);
	}

	void OnSocialActionStarted(Provider provider, SocialActionType actionType, string payload) {
		Debug.Log(String.Format("Social Action Started: {0}\n{1}\n{2}", provider, actionType, payload));
	}

	void OnSocialActionFinished(Provider provider, SocialActionType actionType, string payload) {
		Debug.Log(String.Format("Social Action Finished: {0}\n{1}\n{2}", provider, actionType, payload));
	}
	void OnSocialActionCancelled(Provider provider, SocialActionType actionType, string payload) {
		Debug.Log(String.Format("Social Action Cancelled: {0}\n{1}\n{2}", provider, actionType, payload));
	}
	void OnSocialActionFailed(Provider provider, SocialActionType actionType, string payload, string payload2) {
		Debug.Log(String.Format("Social Action Failed: {0}\n{1}\n{2}\n{3}", provider, actionType, payload, payload2));
	}

	void OnLoginFailed(Provider provider, string payload, bool success, string payload2) {
		Debug.Log(String.Format("Social Action Failed: {0}\n{1}\n{2}\n{3}", provider, payload, success, payload2));
	}
	void OnLoginFinished(UserProfile provider, bool success, string payload2) {
		Debug.Log(String.Format("Social Action Failed: {0}\n{1}\n{2}", provider, success, payload2));
	}
}
