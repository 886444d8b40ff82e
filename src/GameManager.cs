/*
 * Holds the game's progress as one shared instance. It tracks stage, level, truck level, pause,
 * mute and ball flags and unlock counts, and saves progress to PlayerPrefs under fixed key
 * prefixes followed by stage and level numbers. The constructor runs once, when the static
 * instance is first used. It reads the mute and tutorial flags and parses the level JSON from
 * Resources. Callers set CurrentStage and call populateUnlockLevels before the unlock methods,
 * because those compare against the cached unLockLevels. Loading a level sets currentLevel, maps
 * that level's JSON entry into levelData, and then switches scene.
 */
using UnityEngine;
using LitJson;
using System;

public class GameManager  {

	 /// <summary>
	 /// Field initializers run before this body, so the score and cost arrays already exist when
	 /// the populate methods fill them.
	 /// </summary>
	 private GameManager(){
		IsMute=Convert.ToBoolean(PlayerPrefs.GetInt("mute_", 0));
		populateBoxesScore();
		populateUpgradeCost();
		currentStage=1;
		currentLevel=1;
		totalLevels=15;
		totalStages=5;
		truckLevel=1;
		isBallMoving=false;
		isGamePaused=false;
		unlockStages=5;
		showTutorial=PlayerPrefs.GetInt (show_tutorial, 1);
		TextAsset jsonObject=Resources.Load ("LevelJson/LevelJson") as TextAsset;
		// populateLevelData indexes this data first by stage number and then by level number, both
		// as strings.
		levelsJson=JsonMapper.ToObject (jsonObject.text);
	}

	#region LevelJsonKeys
	public LevelData levelData;
	private JsonData levelsJson;
	
	private int unLockLevels;
	private int unLockLevelsTotal;
	private int unlockStages;

	private static GameManager sharedInstance=new GameManager();

	/// <summary>
	/// Stage and level numbers are appended as text, so stage 2, level 7 uses level_detail followed
	/// by "27".
	/// </summary>
	private string show_tutorial="show_tutorial0";
	private string level_detail="level_detail110";
	private string stage_detail="stage_detail110";
	private string unlock_levels="unlock_level40";
	private string unlock_stages="unlock_stage40";
	private string unlock_trucks="unlock_trucks30";


	/// <summary>
	/// Rows are stages 1 to 5 and columns are truck levels 1 to 3, matching the cap in
	/// updateTruckLevel.
	/// </summary>
	private int[,] boxesScore=new int[5,3];

	private void populateUpgradeCost(){
		upgradeCost[0,0]=2500;
		upgradeCost[0,1]=10000;

		upgradeCost[1,0]=25000;
		upgradeCost[1,1]=50000;

		upgradeCost[2,0]=62500;
		upgradeCost[2,1]=75000;

		upgradeCost[3,0]=100000;
		upgradeCost[3,1]=150000;

		upgradeCost[4,0]=175000;
		upgradeCost[4,1]=200000;
	}
	/// <summary>
	/// Rows are stages and columns are truck levels 1 and 2 only. With TruckLevel at 3, the column
	/// index is 2 and the access throws IndexOutOfRangeException.
	/// </summary>
	private int[,] upgradeCost=new int[5,2]; 

	private void populateBoxesScore(){
		boxesScore[0,0]=100;
		boxesScore[0,1]=500;
		boxesScore[0,2]=1000;
		
		boxesScore[1,0]=1500;
		boxesScore[1,1]=2000;
		boxesScore[1,2]=3000;
		
		boxesScore[2,0]=3500;
		boxesScore[2,1]=4000;
		boxesScore[2,2]=5000;
		
		boxesScore[3,0]=5500;
		boxesScore[3,1]=6000;
		boxesScore[3,2]=7000;
		
		boxesScore[4,0]=7500;
		boxesScore[4,1]=8000;
		boxesScore[4,2]=10000;
	}

	/// <summary>
	/// Stage 3 with truck level 2 reads boxesScore[2,1], which is 4000.
	/// </summary>
	public int getBoxScore(){
		int row=currentStage - 1;
		int column=TruckLevel - 1;
		return boxesScore[row,column];
	}

	/// <summary>
	/// Stage 2 with truck level 1 reads upgradeCost[1,0], which is 25000.
	/// </summary>
	public int getUpgradeCost(){
		int row=currentStage - 1;
		int column=TruckLevel - 1;
		return upgradeCost[row,column];
	}

	public void populateUnlockLevels(){
		// Reads the count saved for this stage alone; a stage with nothing saved gives 0.
		unLockLevels=PlayerPrefs.GetInt(unlock_levels + currentStage, 0);
		// On a fresh install stage 1 has nothing saved. The main menu's Start sets currentLevel to
		// 0 before the stage menu opens, so this call unlocks level 1.
		if (unLockLevels == 0 && currentStage==1) {
			UpdateUnlockLevelCount();
		}
		// Levels are counted across stages at totalLevels, 15, per stage. Stage 3 with 4 levels
		// unlocked gives 4 + 2*15 = 34.
		unLockLevelsTotal = unLockLevels + (currentStage - 1) * totalLevels;
	}
	

	public static GameManager SharedInstance {
		get {
			return sharedInstance;
		}
	}
		
	private bool isGamePaused;
	public bool IsGamePaused {
		get {
			return this.isGamePaused;
		}
		set {
			isGamePaused = value;
		}
	}
	
	private bool isMute;
	public bool IsMute {
		get {
			return this.isMute;
		}
		set {
			isMute = value;
		}
	}
	private bool isBallMoving;
	public bool IsBallMoving {
		get {
			return this.isBallMoving;
		}
		set {
			isBallMoving = value;
		}
	}

	//pick levels from preferences
	public int UnLockLevels {
		get {
			return unLockLevels;
		}
	}



	/// <summary>
	/// Only populateUnlockLevels and UpdateUnlockLevelCount change this value.
	/// </summary>
	public int UnLockLevelsTotal {
		get {
			return unLockLevelsTotal;
		}
	}

	/// <summary>
	/// The stored count is set in the constructor and raised only by UpdateUnlockStageCount;
	/// nothing here reads it back from PlayerPrefs.
	/// </summary>
	public int UnLockStages {
		get {
			return this.unlockStages;
		}
	}

	

	private int currentLevel;
	public int CurrentLevel {
		get {
			return this.currentLevel;
		}
		set {
			this.currentLevel = value;
		}
	}
	
	private int truckLevel;
	public int TruckLevel {
		get {
			return truckLevel;
		}
		set {
			truckLevel = value;
		}
	}
	
	private int currentStage;
	public int CurrentStage {
		get {
			return currentStage;
		}
		set {
			currentStage = value;
		}
	}

	private int previousScene;
	public int PreviousScene{
		get{
			return this.previousScene;
		}
		set{
			this.previousScene=value;
		}
	} 

	private int totalLevels;
	private int totalStages;

	private int showTutorial;
	public int ShowTutorial {
		get {
			return this.showTutorial;
		}
		set{
			showTutorial=value;
		}
		
	}
	public int TotalLevels{
		get{
			return this.totalLevels;
		}
	} 
	public int TotalStages{
		get{
			return this.totalStages;
		}
	}


	#endregion

	public void loadLevel(int levelNo)
	{
		SoundManager.SharedInstance.showLoadingPopup();
		// populateLevelData reads currentLevel, so it must be set first, and currentStage must
		// already point to the right stage.
		currentLevel = levelNo;
		populateLevelData();
		Application.LoadLevel ("Stage1Scene");
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
}		
	/// <summary>
	/// Stage 2, level 15 becomes 16, then level 1 of stage 3, and unlock counts are reloaded for
	/// stage 3. Stage 5, level 15 is clamped back to 15, so the second check fails.
	/// </summary>
	public void LoadNextLevel()  //pick next level from json
	{
		Debug.Log(currentLevel);
		currentLevel++;
		Debug.Log(currentLevel);
		// Going past the stage's last level wraps to level 1 of the next stage; the last stage has
		// no next one, so its last level is loaded again.
		if (currentLevel > totalLevels && currentStage == totalStages)
		{
			currentLevel=totalLevels;
		}
		if (currentLevel > totalLevels)
		{
			currentLevel=1;
			currentStage++;
			populateUnlockLevels();
		}
		loadLevel(currentLevel);
		}


	public void updateTruckLevel()
	{
		// Three is the top truck level, matching the three columns of boxesScore.
		if (truckLevel < 3) {
			truckLevel++;
		}
	}

	public bool ShouldShowTutorial() {
		// The tutorial shows on level 1 of any stage while the flag is 1, which is the default
		// when nothing is saved.
		return (currentLevel == 1 && showTutorial == 1);
	}

	public void UpdateTutorialState() {
		// Changes made through ShowTutorial are kept only in memory until this writes them.
		PlayerPrefs.SetInt (show_tutorial, showTutorial);
	}


	/// <summary>
	/// On stage 2 with unLockLevels 4 and currentLevel 4, the count becomes 5 and the total becomes
	/// 5 + 15 = 20. The leaderboard gets 19, and level 5's points are reset to 0.
	/// </summary>
	public void UpdateUnlockLevelCount() {
		// This only advances when the player has just cleared the highest unlocked level;
		// replaying an earlier level, or a stage's last level once the next stage is open, changes
		// nothing.
		if(unLockLevels<totalLevels && currentLevel==unLockLevels)
		{
		    ++unLockLevels;
		
			unLockLevelsTotal = unLockLevels + (currentStage - 1) * totalLevels;
			GooglePlayServicesManager.SharedInstance.PostScoreToLeaderBoard(unLockLevelsTotal-1);

			PlayerPrefs.SetInt(unlock_levels + currentStage, unLockLevels);
			PlayerPrefs.SetInt(unlock_levels, unLockLevelsTotal);

			UpdateLevelDetail (unLockLevels, 0f);
		} 
		else if(unLockLevels==totalLevels && currentLevel==unLockLevels && PlayerPrefs.GetInt(unlock_levels + (currentStage + 1), 0)==0){ 
			int nextStage = currentStage + 1;
			unLockLevelsTotal = 1 + (nextStage - 1) * totalLevels;
			GooglePlayServicesManager.SharedInstance.PostScoreToLeaderBoard(unLockLevelsTotal-1);

			PlayerPrefs.SetInt(unlock_levels + nextStage, 1);
			// The property returns unLockLevelsTotal, set for the next stage above.
			PlayerPrefs.SetInt(unlock_levels, UnLockLevelsTotal);
			 }
	}

	public void UpdateUnlockStageCount() {
		// Advances only while the player is on the highest unlocked stage, and resets the new
		// stage's stored points to 0.
		if (unlockStages < totalStages && currentStage == unlockStages) {
			++unlockStages;
			PlayerPrefs.SetInt(unlock_stages, unlockStages);
			UpdateStageDetail (unlockStages, 0f);
		}
	}

	/// <summary>
	/// Writes without comparing, unlike the one-argument overload, which keeps the best score.
	/// </summary>
	public void UpdateLevelDetail(int levelNo, float points) {
		PlayerPrefs.SetFloat (level_detail+ currentStage+ levelNo, points);
	}
	
	public void UpdateStageDetail(int stageNo, float points) {
		PlayerPrefs.SetFloat (stage_detail + stageNo, points);
	}

	/// <summary>
	/// If 2.5 is stored and points is 2, nothing is written.
	/// </summary>
	public void UpdateLevelDetail(float points) {
		float currentMax = GetLevelDetails (currentLevel);
		if (points > currentMax) {
			PlayerPrefs.SetFloat (level_detail+ currentStage+ currentLevel, points);
		}
	}
	
	public void UpdateStageDetail(float points) {
		float currentMax = GetStageDetails (currentStage);
		if (points > currentMax) {
			
			PlayerPrefs.SetFloat (stage_detail + currentStage, points);
		}
	}

	public float GetLevelDetails(int levelNo) {
		// The key uses currentStage, so the same levelNo reads a different record in each stage;
		// it defaults to 0.
		return PlayerPrefs.GetFloat (level_detail + currentStage + levelNo, 0f);
	}
	
	public float GetStageDetails(int stageNo) {
		return PlayerPrefs.GetFloat (stage_detail + stageNo, 0f);	
	}

	public void UpdateLevelDetail(LevelDetailModel model) {
		// Builds the same key string as the float overloads for this level.
		string key = level_detail + currentStage + model.LevelNo;
		PrefsManager.Save<LevelDetailModel>(key, model);
	}
	
	public void UpdateStageDetail(StageDetailModel model) {
		string key = stage_detail + model.StageNo;
		PrefsManager.Save<StageDetailModel>(key, model);
	}
	
	public LevelDetailModel GetLevelDetail(int levelNo) {
		string key = level_detail+ currentStage+ levelNo;
		return PrefsManager.Load<LevelDetailModel>(key);
	}
	
	public StageDetailModel GetStageDetail(int stageNo) {
		string key = stage_detail + stageNo;
		return PrefsManager.Load<StageDetailModel>(key);
	}

	public void populateLevelData()
	{
		// Converts stage and level to string keys, then round-trips the entry through text so
		// JsonMapper can map it to LevelData before populateTargets runs.
		string json = levelsJson [string.Empty + currentStage] [string.Empty + currentLevel].ToJson ();
		Debug.Log (json);
		levelData=JsonMapper.ToObject<LevelData>(json);
		levelData.populateTargets();
	}

	public void OpenMainMenu() {

		Time.timeScale = 1;
		// Stage goes back to 1, but currentLevel is left unchanged.
		currentStage=1;
		Physics.gravity=new Vector3(0f, GameConstants.gameGravity, 0f);
		
		Application.LoadLevel(GameConstants.MainMenu);
	}	
	
	public void OpenLevelScene() {
		Time.timeScale = 1;
		Physics.gravity=new Vector3(0f, GameConstants.gameGravity, 0f);
		Application.LoadLevel(GameConstants.LevelScene);
	}
	
	public void RetryButtonClick() {

			Time.timeScale = 1;
			// Reloads the active scene by index, with timeScale set back to 1 so the reloaded
			// level runs.
			Application.LoadLevel(Application.loadedLevel);
		    SharedInstance.IsGamePaused = false;
	
	}
	public void insertBox(BoxType boxType,int count)
	{
		// The level data counts boxes by 1-based string keys, so the BoxType value 0 becomes "1".
		levelData.boxInsert (string.Empty + ((int)boxType + 1),count);
		checkAchievements (boxType);
	}

	private void checkAchievements(BoxType boxType){
		// Only these five box types count toward achievements; any other type is ignored.
		switch (boxType) {
			case BoxType.Black: 
				AchievementsManager.SharedInstance.IncBlackBoxCount();
				break;
			case BoxType.Chemical:
				AchievementsManager.SharedInstance.IncChemicalBoxCount();
				break;
			case BoxType.Mystery:
				AchievementsManager.SharedInstance.IncMysteryBoxCount();
				break;
			case BoxType.TarBox:
				AchievementsManager.SharedInstance.IncTarBoxCount();
				break;
			case BoxType.Woods:
				AchievementsManager.SharedInstance.IncWoodenBoxCount();
				break;
			default:
				break;
		}
	}


}	
	[Serializable]
	public class LevelDetailModel {
		public int LevelNo;
		public float Points;
	}
	/// <summary>
	/// Per-stage record keyed by stage_detail plus StageNo.
	/// </summary>
	public class StageDetailModel {
		public int StageNo;
		public float Points;
	}

	public class TypeCountModel{
		public int count=0;
		public BoxType type;
	}
