/*
 * Exercises GameManager's saved progress directly, without taps. Detail models are stored as XML
 * under keys built from stage and level numbers. Unlock counts are kept per stage and in total,
 * with a leaderboard score reported on unlock, and best scores are kept per stage and level. Each
 * test begins with Play.Start, so preferences start empty.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SavedTests {
	static bool Tappable(string name) {
		return Play.Get<Collider>(name).enabled;
	}

	[Fact]
	public void DetailsRoundTripThroughTheirXml() {
		Play.Start();
		GameManager gm = GameManager.SharedInstance;
		gm.CurrentStage = 2;
		// Stage 2 level 4 is saved under level_detail110 followed by the stage and level digits,
		// 11024, as XML of its fields.
		gm.UpdateLevelDetail(new LevelDetailModel { LevelNo = 4, Points = 2.5f });
		Assert.Contains("<Points>2.5</Points>", PlayerPrefs.GetString("level_detail11024"));
		LevelDetailModel level = gm.GetLevelDetail(4);
		Assert.Equal(4, level.LevelNo);
		Assert.Equal(2.5f, level.Points);
		// A level never saved reads back as null, not as an empty model.
		Assert.Null(gm.GetLevelDetail(5));
		gm.UpdateStageDetail(new StageDetailModel { StageNo = 4, Points = 1.5f });
		Assert.Contains("<StageNo>4</StageNo>", PlayerPrefs.GetString("stage_detail1104"));
		Assert.Equal(1.5f, gm.GetStageDetail(4).Points);
		Assert.Null(gm.GetStageDetail(5));
		gm.UpdateUnlockStageCount();
		// With stage 4 saved, the unlocked stage count is 5, and nothing is written under
		// unlock_stage40.
		Assert.Equal(5, gm.UnLockStages);
		Assert.False(PlayerPrefs.HasKey("unlock_stage40"));
	}

	[Fact]
	public void UnlockAdvancesOnlyFromHighestLevelAndOpensNextStage() {
		Play.Start();
		GameManager gm = GameManager.SharedInstance;
		gm.CurrentStage = 1;
		PlayerPrefs.SetInt("unlock_level401", 3);
		gm.populateUnlockLevels();
		gm.CurrentLevel = 2;
		// Finishing level 2 while 3 is unlocked changes nothing and reports no score; only the
		// highest unlocked level advances.
		gm.UpdateUnlockLevelCount();
		Assert.Equal(3, gm.UnLockLevels);
		Assert.Equal(3, PlayerPrefs.GetInt("unlock_level401"));
		Assert.False(PlayerPrefs.HasKey("unlock_level40"));
		Assert.Empty(PlayGamesPlatform.Scores);

		gm.CurrentStage = 2;
		PlayerPrefs.SetInt("unlock_level402", 15);
		gm.populateUnlockLevels();
		gm.CurrentLevel = 15;
		// Level 15 is stage 2's last: finishing it opens stage 3 at 1, sets the total to 31 and
		// reports 30 to the leaderboard.
		gm.UpdateUnlockLevelCount();
		Assert.Equal(15, PlayerPrefs.GetInt("unlock_level402"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock_level403"));
		Assert.Equal(31, PlayerPrefs.GetInt("unlock_level40"));
		Assert.Equal(new long[] { 30 }, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID"]);
		Host.Load("StageMenuScene");
		Play.Tap("StageButtonScript3", "LoadLevel");
		Host.Frame();
		Assert.True(Tappable("LevelButtonScript1"));
		Assert.False(Tappable("LevelButtonScript2"));

		// Stage 2's last level played again keeps stage 3's progress.
		PlayerPrefs.SetInt("unlock_level403", 4);
		gm.CurrentStage = 2;
		gm.populateUnlockLevels();
		gm.CurrentLevel = 15;
		gm.UpdateUnlockLevelCount();
		Assert.Equal(4, PlayerPrefs.GetInt("unlock_level403"));
	}

	[Fact]
	public void BestScoreKeepsOnlyHigherPerStageAndLevel() {
		Play.Start();
		GameManager gm = GameManager.SharedInstance;
		gm.CurrentStage = 1;
		gm.CurrentLevel = 2;
		gm.UpdateLevelDetail(2f);
		// The lower 1 does not replace the saved 2, while the higher 3 does.
		gm.UpdateLevelDetail(1f);
		Assert.Equal(2f, gm.GetLevelDetails(2));
		gm.UpdateLevelDetail(3f);
		Assert.Equal(3f, PlayerPrefs.GetFloat("level_detail11012"));
		gm.CurrentStage = 2;
		// Scores are per stage: stage 2 level 2 reads 0.
		Assert.Equal(0f, gm.GetLevelDetails(2));
		gm.UpdateStageDetail(2.5f);
		gm.UpdateStageDetail(1f);
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("stage_detail1102"));
		Assert.Equal(0f, gm.GetStageDetails(1));
	}
}
