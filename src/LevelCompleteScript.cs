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
		// The result screen resets time and gravity, which the popups may have paused.
		Time.timeScale = 1;
		Physics.gravity = new Vector3(0,0,0);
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
		// Lives/2 is integer division that runs before CeilToInt, so the result is rounded down: 5
		// lives give 2 stars.
		int noOfPoints = Mathf.CeilToInt(GamePlayManager.SharedInstance.Lives/2);
		for(int i=0;i<noOfPoints;i++)
		{
			StarAnimScript obj = starPrefb[i].GetComponent<StarAnimScript>();
			obj.PlayAnimation(i+1);
		}
		LevelData obj1 = GameManager.SharedInstance.levelData;
		JsonData boxesCount = obj1.boxes_obj;
		// The box objectives are a JSON object whose keys are box numbers. Key "0" is skipped, but
		// its slot in boxes[] stays aligned with the position of the key.
		System.Collections.IDictionary  castedDict = (System.Collections.IDictionary)(boxesCount);
        System.Collections.IList dictKeys = (System.Collections.IList)castedDict.Keys;
        int this_key_count = ((System.Collections.ICollection)castedDict.Keys).Count;
        Debug.Log(this_key_count);
        for (int key_index = 0; key_index < this_key_count; key_index += 1)
        {
        	string key_name = dictKeys[key_index].ToString ();
			int value = (int)boxesCount [key_name];
        	int number = int.Parse(key_name);
    		if(number !=0)
    		{
				Sprite boxSprite = Resources.Load ("CargoShalgo/ObjBoxes/"+key_name, typeof(Sprite)) as Sprite;
				boxes[key_index].UpdateBox(boxSprite,obj1.GetBoxCount(key_name));
			}
        }
        
	}
	
	void RetryClick()
	{	
		SoundManager.SharedInstance.PlayButtonEffect();
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
		GameManager.SharedInstance.loadLevel(GameManager.SharedInstance.CurrentLevel);
		
		// The gameplay scene is reloaded because GameManager only prepares the level data.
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
		GamePlayManager.SharedInstance.playUnityAds("earnCoins","earnCoins");
	}

}
