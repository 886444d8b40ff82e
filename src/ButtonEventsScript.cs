/*
 * Handles the menu and in-game buttons, most of which play the click sound and then change scenes,
 * pause state or overlays through shared singletons. Pausing has two layers that the handlers keep
 * in step. Time.timeScale freezes time, while GameManager.IsGamePaused blocks gameplay input such
 * as shape dragging. Scenes are loaded by build index 1 or 2, by a GameConstants name, or by
 * "Level" plus the level number.
 */
using UnityEngine;
using System.Collections;

public class ButtonEventsScript : MonoBehaviour {
	
	public GameObject settingWindow;
	public GameObject tutorialWindow;
	// Use this for initialization
	void Start () {
		// The tutorial opens with the game paused so play can't start under it; OkayButtonClick
		// lifts the pause.
		if(GameManager.SharedInstance.ShouldShowTutorial()) {
			GameManager.SharedInstance.IsGamePaused = true;
		}
	}
	
	void ShowTutorial() {
		SoundManager.SharedInstance.PlayButtonEffect();
		tutorialWindow.SetActive(true);
		PreviousSceneLoader.SharedInstance.setCurrentUI(tutorialWindow, false);
	}
	
	IEnumerator LoadLevelAsync() {
		AsyncOperation async = Application.LoadLevelAsync(1);
        yield return async;
	}
	
	void OpenMainMenu() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GameManager.SharedInstance.OpenMainMenu();
	}
	
	void OpenLevelScene() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GameManager.SharedInstance.OpenLevelScene();
	}
	
	void OpenStageScene(){
		SoundManager.SharedInstance.PlayButtonEffect();
		Application.LoadLevel(GameConstants.StageMenuScene);
	}
	
	void MenuButtonClick() {
		// timeScale is global and outlasts scene loads, so it is restored here in case the
		// settings window froze it.
		Time.timeScale = 1;
		Application.LoadLevel(2);
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
		SoundManager.SharedInstance.PlayButtonEffect();
		GameManager.SharedInstance.IsGamePaused = false;
	}
	
	void StartButtonClick ()
	{
		GameManager.SharedInstance.CurrentLevel = 0;
		SoundManager.SharedInstance.PlayButtonEffect();
		Application.LoadLevel(1);
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
	}
	
	void QuitButtonClick() {
		SoundManager.SharedInstance.PlayButtonEffect();
		Application.Quit();
	}
	
	void NextButtonClick() {
		SoundManager.SharedInstance.PlayButtonEffect();
		// After the last level this returns to scene 1. Otherwise the counter is bumped before the
		// name is built, so from level 3 it loads "Level4".
		if(GameManager.SharedInstance.CurrentLevel == GameManager.SharedInstance.TotalLevels) {
			Application.LoadLevel(1);
			PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
		} else {
			GameManager.SharedInstance.CurrentLevel++;
			Application.LoadLevel("Level" + GameManager.SharedInstance.CurrentLevel);
		}
		GameManager.SharedInstance.IsGamePaused = false;
	}
	
	void RetryButtonClick() {
		GameManager.SharedInstance.RetryButtonClick();
		SoundManager.SharedInstance.PlayButtonEffect();
		// Restores the gravity that PauseGame zeroes when the store opens.
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
	}
	
	void ResumeButtonClick() {
		Time.timeScale = 1;
		settingWindow.SetActive(false);
		SoundManager.SharedInstance.PlayButtonEffect();
		GameManager.SharedInstance.IsGamePaused = false;
	}
	
	void SettingButtonClick() {
		// The guard keeps the settings window from opening over another pause, such as the
		// tutorial or the end of a round.
		if(GameManager.SharedInstance.IsGamePaused == false) {
			Time.timeScale = 0;
			settingWindow.SetActive(true);
			GameManager.SharedInstance.IsGamePaused = true;
			SoundManager.SharedInstance.PlayButtonEffect();
		}
	}
	void LevelButtonClick() {
		Time.timeScale = 1;
		SoundManager.SharedInstance.PlayButtonEffect();
		Application.LoadLevel(1);
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
		GameManager.SharedInstance.IsGamePaused = false;
	}
	
	void ToggleTutChk(){
		// Flips the tutorial flag between 0 and 1; any nonzero value becomes 0.
		if (GameManager.SharedInstance.ShowTutorial == 0)
			GameManager.SharedInstance.ShowTutorial = 1;
		else
			GameManager.SharedInstance.ShowTutorial = 0;
	}
	
	void StoreButtonClicked() {
		SoundManager.SharedInstance.PlayButtonEffect();
		// Zeroes gravity as well as time while the store is shown; ResumeGame and RetryButtonClick
		// restore GameConstants.gameGravity.
		PauseGame();
		GameObject storeUI = Instantiate(Resources.Load("StoreUI")) as GameObject;
		PreviousSceneLoader.SharedInstance.setCurrentUI(storeUI,true);
	}

	void PauseGame() {
		Physics.gravity = Vector3.zero;
		Time.timeScale = 0;
	}
	
	void ResumeGame() {
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
		Time.timeScale = 1;
	}
	
	void ShareMainMenu() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GameObject shareObject = Instantiate(Resources.Load("ShareUI")) as GameObject;
		// shareScore chooses what ShareScript shares; ShareScore below follows the same steps with
		// true.
		shareObject.GetComponent<ShareScript>().shareScore = false;
		PreviousSceneLoader.SharedInstance.setCurrentUI(shareObject, true);
	}
	
	void ShareScore() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GameObject shareObject = Instantiate(Resources.Load("ShareUI")) as GameObject;
		shareObject.GetComponent<ShareScript>().shareScore = true;
		PreviousSceneLoader.SharedInstance.setCurrentUI(shareObject, true);
	}
	
	void LeaderboardClicked() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GooglePlayServicesManager.SharedInstance.ShowLeaderBoard();
		Debug.Log("LeaderboardClicked");
	}
	
	void AchievementsClicked() {
		SoundManager.SharedInstance.PlayButtonEffect();
		GooglePlayServicesManager.SharedInstance.ShowAchievements();
		Debug.Log("AchievementsClicked");
	}
	
	void OkayButtonClick() {
		Time.timeScale = 1;
		SoundManager.SharedInstance.PlayButtonEffect();
		// Records the tutorial as seen before unpausing, in step with the pause set in Start.
		GameManager.SharedInstance.UpdateTutorialState();
		GameManager.SharedInstance.IsGamePaused = false;
	}
	
	void LikeUsClick() {
		SoundManager.SharedInstance.PlayButtonEffect();
		SocialManager.SharedInstance.LikeUsClick();
	}
	
	void RateUsClick() {
		SoundManager.SharedInstance.PlayButtonEffect();
		SocialManager.SharedInstance.RateUsClick();
	}
}
