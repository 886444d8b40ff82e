/*
 * Keeps a saved tally for each of five box types and unlocks tiered achievements as a tally
 * crosses 10, 50 and 100. One instance is built when the class is first used. Its constructor
 * fills the id table and reloads each count from PlayerPrefs, so the counts survive restarts. Each
 * Inc method adds one to its count, writes it back at once, then passes a fixed row and the new
 * count to checkUnlockAchievement. That method picks the tier id and hands it to
 * GooglePlayServicesManager.
 */
using UnityEngine;

public class AchievementsManager
{
	private const string tar_box_count = "tar_box_count";
	private const string chemical_box_count = "chec_box_count";
	private const string black_box_count = "black_box_count";
	private const string mystery_box_count = "mystry_box_count";
	private const string wooden_box_count = "wooden_box_count";

	private int tarBoxCount;
	private int chemicalBoxCount;
	private int blackBoxCount;
	private int mysteryBoxCount;
	private int woodenBoxCount;
	
	/// <summary>
	/// Rows are box types (0 black, 1 chemical, 2 mystery, 3 tar, 4 wooden, as passed by the Inc
	/// methods); columns are tiers for 10, 50 and 100 boxes.
	/// </summary>
	string[,] achievementIds = new string[5,3];
	
	/// <summary>
	/// The constructor is private, so the static field below holds the only instance. The id table
	/// is filled before any Inc call can index it.
	/// </summary>
	private AchievementsManager () {
		populateAchievementIds();
		// A missing key reads as 0, so a fresh install starts every tally at zero.
		tarBoxCount = PlayerPrefs.GetInt(tar_box_count, 0);
		chemicalBoxCount = PlayerPrefs.GetInt(chemical_box_count, 0);
		blackBoxCount = PlayerPrefs.GetInt(black_box_count, 0);
		mysteryBoxCount = PlayerPrefs.GetInt(mystery_box_count, 0);
		woodenBoxCount = PlayerPrefs.GetInt(wooden_box_count, 0);
	}
	static AchievementsManager sharedInstance = new AchievementsManager ();

	public void populateAchievementIds() {
		achievementIds[0,0] = "YOUR_ACHIEVEMENT_ID_0_0";
		achievementIds[0,1] = "YOUR_ACHIEVEMENT_ID_0_1";
		achievementIds[0,2] = "YOUR_ACHIEVEMENT_ID_0_2";

		achievementIds[1,0] = "YOUR_ACHIEVEMENT_ID_1_0";
		achievementIds[1,1] = "YOUR_ACHIEVEMENT_ID_1_1";
		achievementIds[1,2] = "YOUR_ACHIEVEMENT_ID_1_2";

		achievementIds[2,0] = "YOUR_ACHIEVEMENT_ID_2_0";
		achievementIds[2,1] = "YOUR_ACHIEVEMENT_ID_2_1";
		achievementIds[2,2] = "YOUR_ACHIEVEMENT_ID_2_2";

		achievementIds[3,0] = "YOUR_ACHIEVEMENT_ID_3_0";
		achievementIds[3,1] = "YOUR_ACHIEVEMENT_ID_3_1";
		achievementIds[3,2] = "YOUR_ACHIEVEMENT_ID_3_2";
		
		achievementIds[4,0] = "YOUR_ACHIEVEMENT_ID_4_0";
		achievementIds[4,1] = "YOUR_ACHIEVEMENT_ID_4_1";
		achievementIds[4,2] = "YOUR_ACHIEVEMENT_ID_4_2";
	}

	public static AchievementsManager SharedInstance {
		get {
			return sharedInstance;
		}
	}
	
	/// <summary>
	/// Each Inc method pairs its own count with a fixed row of achievementIds; tar uses row 3.
	/// </summary>
	public void IncTarBoxCount() {
		tarBoxCount += 1;
		PlayerPrefs.SetInt(tar_box_count, tarBoxCount);
		checkUnlockAchievement(3, tarBoxCount); 
	}
	public void IncChemicalBoxCount() {
		chemicalBoxCount += 1;
		PlayerPrefs.SetInt(chemical_box_count, chemicalBoxCount); 
		checkUnlockAchievement(1, chemicalBoxCount);
	}
	public void IncBlackBoxCount() {
		blackBoxCount += 1;
		PlayerPrefs.SetInt(black_box_count, blackBoxCount); 
		checkUnlockAchievement(0, blackBoxCount);
	}
	public void IncMysteryBoxCount() {
		mysteryBoxCount += 1;
		PlayerPrefs.SetInt(mystery_box_count, mysteryBoxCount); 
		checkUnlockAchievement(2, mysteryBoxCount); 
	}
	public void IncWoodenBoxCount() {
		woodenBoxCount += 1;
		PlayerPrefs.SetInt(wooden_box_count, woodenBoxCount); 
		checkUnlockAchievement(4, woodenBoxCount);
	}

	/// <summary>
	/// The three ranges don't overlap, so at most one column is chosen: 49 gives column 0, 50 gives
	/// column 1, and 100 or more gives column 2. Below 10 no id is chosen and no unlock call is
	/// made. The call repeats on every increment within a range, so counts 10 through 49 each send
	/// the column 0 id again.
	/// </summary>
	void checkUnlockAchievement(int type, int boxCount) {
		string id = string.Empty;
		if(boxCount >= 10 && boxCount < 50) {
			id = achievementIds[type, 0];
		}
		
		if(boxCount >= 50 && boxCount < 100) {
			id = achievementIds[type, 1];
		}
		
		if(boxCount >= 100) {
			id = achievementIds[type, 2];
		}
		
		if(id != string.Empty) {
			GooglePlayServicesManager.SharedInstance.UnlockAnAchievment(id);
		}
	}
}
