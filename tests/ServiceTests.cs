/*
 * Checks the store, sharing, leaderboard, achievements, rewarded video and sign-in. It reads what
 * the game writes to the captured Debug log, saved preferences and PlayGamesPlatform's score and
 * achievement tables. Since keeps a caller-held offset into Play.Log, so each check sees only the
 * output of the taps made after the previous mark. Taps on the store's pack buttons fail, and
 * coins arrive only through Unibiller.CompletePurchaseForTest.
 */
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServiceTests {
	// What Debug.Log printed since the mark, and the new mark.
	static string Since(ref int mark) {
		string all = Play.Log.ToString();
		// A mark beyond the log's length would make Substring throw; here the mark only ever comes
		// from the log's own length.
		string part = all.Substring(mark);
		mark = all.Length;
		return part;
	}

	[Fact]
	public void StoreRefusesPacksAndCreditsCompletedPurchase() {
		Play.Start("MainMenu");
		GamePlayManager game = Play.Level(1, 1);
		Play.Tap("ButtonEventsScript", "StoreButtonClicked");
		Assert.NotNull(Play.Find("StoreUI(Clone)"));
		// The store handler is parented under the store clone, and opening the store sets time
		// scale and y gravity to 0.
		Assert.Equal(Play.Find("StoreUI(Clone)").transform, Play.Find("StoreHandler").transform.parent);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Physics.gravity.y);
		int mark = 0;
		// This call only moves the mark past the output logged so far.
		Since(ref mark);
		foreach (int gold in new[] { 100, 200, 400, 500, 1200, 1500, 2000, 3000, 5000 }) {
			// Each pack button logs a failed purchase, and no coins are saved.
			Play.Tap("StoreHandler", "Purchase" + gold + "Coins");
			string said = Since(ref mark);
			Assert.Contains("purchase of gold" + gold + " failed", said);
			Assert.Contains("Purchase failed", said);
		}
		Assert.False(PlayerPrefs.HasKey("totalScore"));
		Assert.Equal("0", game.totalScoreLabel_.text);
		// Back restores time scale to 1 and gravity to gameGravity, which Play.Start sets to -2.
		Play.Tap("StoreHandler", "BackButtonClicked");
		Assert.Null(Play.Find("StoreUI(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameConstants.gameGravity, Physics.gravity.y);
		// Each completed purchase is counted once: the gold is moved, not copied.
		Unibiller.CompletePurchaseForTest(Unibiller.AllConsumablePurchasableItems[8]);
		Unibiller.CompletePurchaseForTest(Unibiller.AllConsumablePurchasableItems[0]);
		Assert.Equal(5100, PlayerPrefs.GetInt("totalScore"));
		Assert.Equal("5100", game.totalScoreLabel_.text);
	}

	// What a tap on the share popup printed.
	static string Share(string message) {
		// The mark is taken before the tap, so only that tap's output is returned.
		int mark = Play.Log.ToString().Length;
		Play.Tap("ShareScript(Clone)", message);
		return Since(ref mark);
	}

	[Fact]
	public void SharePostsGeneralTextFromMenuAndScoreAfterLevel() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "ShareMainMenu");
		Assert.False(Play.Get<ShareScript>("ShareScript(Clone)").shareScore);
		foreach (string service in new[] { "FB", "Twitter" }) {
			// The first tap for each service only logs in and posts nothing; the next tap posts a
			// story.
			string first = Share(service + "Share");
			Assert.Contains("logged in", first);
			Assert.DoesNotContain("story on", first);
		}
		Assert.Contains("story on FACEBOOK: Hey buddy", Share("FBShare"));
		Assert.Contains("story on TWITTER: It's so cool", Share("TwitterShare"));
		Play.Tap("ShareScript(Clone)", "CrossButtonClicked");
		Assert.Null(Play.Find("ShareScript(Clone)"));

		// Still logged in, the player shares the score of a level.
		Play.Level(1, 1);
		// Waits up to 5 s for a visible box, drags it to (-2.5, 1) and marks the Boxes target
		// achieved to finish the level.
		Assert.True(Play.Until(() => Play.Boxes().Length > 0, 5f));
		Play.Drag(Play.Boxes()[0].gameObject, -2.5f, 1f);
		GameManager.SharedInstance.levelData.achieveTarget("Boxes");
		Play.Tap("ButtonEventsScript", "ShareScore");
		Assert.True(Play.Get<ShareScript>("ShareScript(Clone)").shareScore);
		string fb = Share("FBShare");
		// A share after a level carries the coins earned, 100 here.
		Assert.Contains("story on FACEBOOK: Hi", fb);
		Assert.Contains("I just earned 100 Coins", fb);
		Assert.Contains("story on TWITTER: I just earned 100 Coins", Share("TwitterShare"));
	}

	[Fact]
	public void LeaderboardShowsLevelsClearedAndBoxCountsUnlockTiers() {
		Play.Start("MainMenu");
		int mark = 0;
		Play.Tap("ButtonEventsScript", "LeaderboardClicked");
		string said = Since(ref mark);
		// InRange requires both lines, with sign-in logged before the empty leaderboard message; a
		// missing message gives -1 and fails.
		Assert.InRange(said.IndexOf("PlayGames: signed in"), 0, said.IndexOf("leaderboard YOUR_LEADERBOARD_ID: no scores"));
		// Clearing stage 2 level 3, the highest unlocked there: 18 levels cleared in all.
		GameManager gm = GameManager.SharedInstance;
		gm.CurrentStage = 2;
		PlayerPrefs.SetInt("unlock_level402", 3);
		gm.populateUnlockLevels();
		gm.CurrentLevel = 3;
		gm.UpdateUnlockLevelCount();
		// Level 3 is the highest unlocked, so the stage count rises to 4, the total to 19, and 18
		// is reported.
		Assert.Equal(4, PlayerPrefs.GetInt("unlock_level402"));
		Assert.Equal(19, PlayerPrefs.GetInt("unlock_level40"));
		Assert.Equal(new long[] { 18 }, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID"]);
		Play.Tap("ButtonEventsScript", "LeaderboardClicked");
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: 18", Since(ref mark));

		for (int i = 0; i < 9; i++) {
			AchievementsManager.SharedInstance.IncTarBoxCount();
		}
		// Nine boxes unlock nothing; the tenth completes tier 0.
		Assert.Empty(PlayGamesPlatform.Achievements);
		AchievementsManager.SharedInstance.IncTarBoxCount();
		Assert.Equal(100.0, PlayGamesPlatform.Achievements["YOUR_ACHIEVEMENT_ID_3_0"]);
		// The count is saved and read back by the next run's manager.
		Play.Renew<AchievementsManager>();
		for (int i = 0; i < 40; i++) {
			AchievementsManager.SharedInstance.IncTarBoxCount();
		}
		Assert.Equal(50, PlayerPrefs.GetInt("tar_box_count"));
		Assert.Equal(100.0, PlayGamesPlatform.Achievements["YOUR_ACHIEVEMENT_ID_3_1"]);
		Assert.False(PlayGamesPlatform.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_3_2"));
		for (int i = 0; i < 50; i++) {
			AchievementsManager.SharedInstance.IncTarBoxCount();
		}
		Assert.Equal(100.0, PlayGamesPlatform.Achievements["YOUR_ACHIEVEMENT_ID_3_2"]);
		Play.Tap("ButtonEventsScript", "AchievementsClicked");
		Assert.Contains("YOUR_ACHIEVEMENT_ID_3_2", Since(ref mark));
	}

	[Fact]
	public void VideoAfterLevelCompleteEarnsCoinsAfterFailureSkipsLevel() {
		Play.Start("MainMenu");
		GamePlayManager game = Play.Level(1, 1);
		// Completing the level and then watching the video adds 5000 coins.
		GameManager.SharedInstance.levelData.achieveTarget("Boxes");
		Host.Frame();
		Play.Tap("LevelCompleteScript", "VideoClick");
		Assert.Equal(5000, PlayerPrefs.GetInt("totalScore"));
		Assert.Equal("5000", game.totalScoreLabel_.text);

		Play.Start("MainMenu");
		game = Play.Level(1, 1);
		// After a failure the video unlocks level 2 of stage 1 and loads it with a new game
		// manager.
		game.gameOver();
		Host.Frame();
		Play.Tap("LevelFailedScript", "VideoClick");
		Assert.Equal(2, PlayerPrefs.GetInt("unlock_level401"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlock_level40"));
		Assert.Equal(2, GameManager.SharedInstance.CurrentLevel);
		Assert.Equal("Stage1Scene", Application.loadedLevelName);
		Assert.NotSame(game, GamePlayManager.SharedInstance);
		Assert.NotNull(Play.Find("GamePlayManager"));
	}

	[Fact]
	public void GooglePlaySignInAndProgress() {
		Play.Start();
		GooglePlayServicesManager gps = GooglePlayServicesManager.SharedInstance;
		Assert.False(gps.IsSignedIn());
		gps.SignIn();
		Assert.True(gps.IsSignedIn());
		// After UpdateIncAchievment with 3 and one increment the table holds 8.0, and a revealed
		// achievement holds 0.0.
		gps.UpdateIncAchievment("inc", 3);
		gps.IncrementingAnAchievement("inc");
		gps.RevealAnAchievment("hidden");
		Assert.Equal(8.0, PlayGamesPlatform.Achievements["inc"]);
		Assert.Equal(0.0, PlayGamesPlatform.Achievements["hidden"]);
		gps.SignOut();
		Assert.False(gps.IsSignedIn());
	}

	[Fact]
	public void FacebookLoginAndLinkShareRemoveAdsRefused() {
		Play.Start("MainMenu");
		Host.Frame();
		SocialManager.SharedInstance.CallFBLogin();
		Assert.Equal(new[] { "public_profile", "email", "user_friends" }, AccessToken.CurrentAccessToken.Permissions);
		SocialManager.SharedInstance.ShareScore();
		string[] lines = Play.Log.ToString().Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Contains("10001", lines);
		Assert.Contains("user_friends", lines);
		Assert.Contains("post-1", lines);
		// Removing ads fails the purchase and saves no coins.
		InappManager.SharedInstance.RemoveAds(0);
		Assert.Contains("purchase of removeads failed, nothing is paid here\nPurchase failed", Play.Log.ToString());
		Assert.False(PlayerPrefs.HasKey("totalScore"));
	}
}
