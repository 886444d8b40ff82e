/*
 * Shows the level objectives with the game frozen, then resumes play when StartGame runs. The goal
 * icons come from the level's box counts and the bar from its time or coin target.
 */
using LitJson;
using UnityEngine;
using System.Collections;

public class ObjectiveScript : MonoBehaviour
{
	public BoxScript[] boxes;
	public BarScript bar;

	// Use this for initialization
	void Start () {
        // Freezes physics and time-based motion until StartGame sets the scale back to 1.
        Time.timeScale = 0;
		PopulateObjectives();
	}

    void StartGame()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        SoundManager.SharedInstance.PlayButtonEffect();
        Physics.gravity = new Vector3(0.0f,GameConstants.gameGravity,0.0f);
		GamePlayManager.SharedInstance.treadMillSound.Play();
    }

	void PopulateObjectives()
	{
		LevelData levelData = GameManager.SharedInstance.levelData;
		JsonData objects = levelData.boxes_obj;
		
		// The JSON object is read as a dictionary whose keys are box type numbers and whose values
		// are the counts required.
		IDictionary dictionaryObj = objects;
		
		IList keys = (IList) dictionaryObj.Keys;
		
		int nKeys = keys.Count;
		
		Debug.Log (nKeys);
		
		for (int i = 0; i < nKeys; i++) {
			string key = keys [i].ToString ();
			int num = (int)objects [key];
			int nType = int.Parse(key);
			
			Debug.Log (nKeys + ":)"+ nType);
			
			//dont need to display ShoeBoxes
			if (nType != 0) 
            {
				Sprite sprite = Resources.Load("CargoShalgo/ObjBoxes/"+key, typeof(Sprite)) as Sprite;
				// Slot i follows the key's position, so a type 0 entry leaves its slot unchanged
				// and later types do not shift down.
				boxes[i].UpdateBox(sprite, num);
			}
		}
		
		//if time is greater than 0, it is time based
		int time = levelData.time;
		int coins = levelData.coins;

		// A time limit takes precedence, and the coin bar is shown only when there is no time
		// limit.
		if (time > 0)
			bar.PopulateTimerBar (levelData.time);
		else if (coins > 0)
			bar.PopulateCoinBar (levelData.coins);
	}
}
