/*
 * Fills in the level-complete popup from the running GamePlayManager and GameManager. It plays one
 * star per two lives left and shows each objective box with its count, then its buttons retry,
 * open the menu, go to the next level or play a reward ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class LevelCompleteScript : MonoBehaviour {
	public tk2dTextMesh LevelText,TotalCoins,CoinsText;
	public Sprite[] stars;
	public BoxScript[] boxes;
	public GameObject starsRank;
	public GameObject[] starPrefb;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		Physics.gravity = Vector3.zero;
		PopulateObjectives();
		PopulateTexts();
	}
	
	void PopulateTexts()
	{
		TotalCoins.text = "Total : "+GamePlayManager.SharedInstance.totalScoreLabel_.text;
		CoinsText.text = GamePlayManager.SharedInstance.scoreLabel_.text;
		LevelText.text = GameManager.SharedInstance.CurrentStage+" - "+GameManager.SharedInstance.CurrentLevel;
	}
	
	void PopulateObjectives()
	{
		// Lives/2 is integer division done before CeilToInt, so 5 lives plays 2 star animations.
		int noOfPoints = Mathf.CeilToInt(GamePlayManager.SharedInstance.Lives/2);
		for(int i=0;i<noOfPoints;i++)
		{
			StarAnimScript star = starPrefb[i].GetComponent<StarAnimScript>();
			star.PlayAnimation(i+1);
		}
		LevelData levelData = GameManager.SharedInstance.levelData;
		JsonData boxesCount = levelData.boxes_obj;
		IDictionary dictionary = boxesCount;
        IList dictKeys = (IList)dictionary.Keys;
        int keyCount = dictionary.Keys.Count;
        Debug.Log(keyCount);
        // Objective slots are filled by the key's position in the level's boxes object; key "0" is
        // skipped but its slot index is still used.
        for (int keyIndex = 0; keyIndex < keyCount; keyIndex += 1)
        {
        	string keyName = dictKeys[keyIndex].ToString ();
        	int number = int.Parse(keyName);
    		if(number !=0)
    		{
				Sprite boxSprite = Resources.Load ("CargoShalgo/ObjBoxes/"+keyName, typeof(Sprite)) as Sprite;
				boxes[keyIndex].UpdateBox(boxSprite,levelData.GetBoxCount(keyName));
			}
        }
        
	}
	
	void RetryClick()
	{	
		SoundManager.SharedInstance.PlayButtonEffect();
		// Gravity was zeroed in Start, so it is restored from the stored game gravity before the
		// scene is reloaded.
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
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
		Debug.Log("NextClick");
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
		GameManager.SharedInstance.LoadNextLevel();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	void VideoClick()
	{
		SoundManager.SharedInstance.PlayButtonEffect();
		Debug.Log("VideoClick");
		// A finished ad adds 5000 coins through GamePlayManager's ad callback.
		GamePlayManager.SharedInstance.playUnityAds("earnCoins","earnCoins");
	}

}
