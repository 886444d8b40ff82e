using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GooglePlayServicesManager : MonoBehaviour {
	
	public string[] AchievementIds;
	public string[] IncAchievementIds;
	private static GooglePlayServicesManager googlePlayServicesManager;

	void Awake () {
		googlePlayServicesManager = this;
#if UNITY_ANDROID
		// Enable Logs
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate ();
#endif
	}

	void Start () {

	}

	public static GooglePlayServicesManager SharedInstance {
		get {
			return googlePlayServicesManager;
		}
	}

	public bool IsSignedIn()
	{
		if(Social.localUser.authenticated)
		{
			return true;
		}
		return false;
	}

	public void SignIn()
	{
		Social.localUser.Authenticate ((bool success) => {
			if(success)
			{
			}
			else
			{
			}
		});
	}

	public void SignOut()
	{
#if UNITY_ANDROID
		((PlayGamesPlatform)Social.Active).SignOut();
#endif
	}

	public void UpdateIncAchievment(string achId ,int steps){
		Social.ReportProgress (achId, steps, (bool success) => {
			if (success) {
			} else {
			}
		});	
		
	}
	
	public void RevealAnAchievment (string achId){
		Social.ReportProgress (achId, 0.0, (bool success) => {
			if (success) {
			} else {
			}
		});
	}
	
	public void UnlockAnAchievment(string achId)
	{
		Social.ReportProgress(achId, 100.00, (bool success) => {
			if (success) {
				Debug.Log("UnlockAnAchievment Success : "+success);
			}
			else {
			}
		});
	}
	
	public void IncrementingAnAchievement(string incAchievementId)
	{
	
#if UNITY_ANDROID
		((PlayGamesPlatform)Social.Active).IncrementAchievement(incAchievementId,5,(bool success)=>{
		});
#endif
	}
	
	public void ShowAchievements()
	{
		if(IsSignedIn() == true)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
				if(success)
				{
					Social.ShowAchievementsUI();
				}
			});
		}
	}
	
	//MARK: - Leader Board Methods
	
	public void ShowLeaderBoard()
	{
		if(IsSignedIn() == true)
		{
			ShowLeaderBoardUI();
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
				if(success)
				{
					ShowLeaderBoardUI();
				}
				else
				{
				}
			});
		}
	}
	
	void ShowLeaderBoardUI()
	{
		#if UNITY_ANDROID

		((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		#endif
	}
	public int GetScoreFromLeaderBoard(string leaderBoardId)
	{
		return 0; 
		
	}
	
	void PostScore(int score)
	{
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
		});
	}
	
	public void PostScoreToLeaderBoard(int score)
	{
		if(IsSignedIn() == true)
		{
			PostScore(score);
		}
		else{
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					PostScore(score);
				}
			}); 
		}
	}
	


}
