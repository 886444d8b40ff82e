/*
 * Failure screen that pauses the game by setting timeScale to 0. It then fills the objective boxes
 * and score texts from GameManager and GamePlayManager. Retry and Next set timeScale back to 1
 * before loading level data and reloading the current scene.
 */
using UnityEngine;
using System.Collections;

public class LevelFailedScript : MonoBehaviour {


	public tk2dTextMesh LevelText;
	public tk2dTextMesh TotalCoins;
	public tk2dTextMesh CoinsText;
	public BoxScript[] boxes;

	void Start ()
	{
		Time.timeScale = 0;

		PopulateObjectives ();
		PopulateTexts ();

	}

	private void PopulateTexts()
	{
		TotalCoins.text = "Total : " + GamePlayManager.SharedInstance.totalScoreLabel_.text;
		CoinsText.text = GamePlayManager.SharedInstance.scoreLabel_.text;
		LevelText.text = GameManager.SharedInstance.CurrentStage + " - " + GameManager.SharedInstance.CurrentLevel;

	}

	/// <summary>
	/// Keys are numeric strings; int.Parse throws on any other. Key "0" is skipped but still uses
	/// up its slot i, so boxes[i] always lines up with the key's position. boxes needs an entry for
	/// every position.
	/// </summary>
	private void PopulateObjectives()
	{
		LevelData levelData = GameManager.SharedInstance.levelData;
		LitJson.JsonData boxes_obj = levelData.boxes_obj;
	
		IDictionary dictionary = boxes_obj; 
		
		
		IList keyCollection  = dictionary.Keys as IList;
		
		int totalBoxes  = keyCollection.Count;
		Debug.Log (totalBoxes);
		for (int i=0; i<totalBoxes; i++) {
			
			string jsonKey = keyCollection[i].ToString ();
			int boxKey = int.Parse (jsonKey);
			
			if(boxKey != 0)
			{
				// The sprite is loaded from Resources using the key as its file name.
				Sprite sprite =  Resources.Load ("CargoShalgo/ObjBoxes/" + jsonKey, typeof(Sprite)) as Sprite;
				boxes[i].UpdateBox(sprite, levelData.GetBoxCount(jsonKey));
			}
			
		}

	}

	void RetryClick()
	{
		SoundManager.SharedInstance.PlayButtonEffect();
		Debug.Log ("RetryClick");
		Time.timeScale = 1;
		// Reloads the same level's data before reloading the scene, so the new scene starts from
		// fresh goals.
		GameManager.SharedInstance.loadLevel(GameManager.SharedInstance.CurrentLevel);
		Application.LoadLevel(Application.loadedLevelName);

		
	}

	void MenuClick()
	{
		SoundManager.SharedInstance.PlayButtonEffect();

		GameManager.SharedInstance.OpenLevelScene();
	}

	void NextClick()
	{		
		SoundManager.SharedInstance.PlayButtonEffect();
		Debug.Log ("NextClick");
		Time.timeScale = 1;
		// Moves GameManager to the next level, then reloads the same scene to play it.
		GameManager.SharedInstance.LoadNextLevel();
		Application.LoadLevel(Application.loadedLevelName);
	}

	void VideoClick()
	{		
		SoundManager.SharedInstance.PlayButtonEffect();

		GamePlayManager.SharedInstance.playUnityAds("skipLevel", "skipLevel");
	}
}
