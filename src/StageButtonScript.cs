/*
 * Stage-select button. LoadLevel stores its stageNo as the current stage, refreshes unlock data
 * and opens LevelScene. UpdateStarsSprite fills the board stars from a points value.
 */
using UnityEngine;

public class StageButtonScript : MonoBehaviour {

	public int stageNo;
	public GameObject starBoard;
	public GameObject[] boardStars;
	public GameObject ownedStamp;
	// Use this for initialization
	void Start () {
		
		this.enabled = false;
	}

	void LoadLevel()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		GameManager.SharedInstance.CurrentStage = this.stageNo;
		GameManager.SharedInstance.populateUnlockLevels ();
		Application.LoadLevel ("LevelScene");
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
	}

	public void UpdateStarsSprite(float points, Sprite[] starSprite)
	{
		int number = 0;
		// Each whole point gives a full star (starSprite[0]) and a leftover fraction gives a half
		// star (starSprite[1]). For example, 2.5 gives full, full, half. Stars beyond the last
		// point are left unchanged.
		while (points > 0) {
			points--;

			//set half or full star
			if (points >= 0) {
				boardStars[number].GetComponent<SpriteRenderer>().sprite = starSprite[0];
			} else {
				boardStars[number].GetComponent<SpriteRenderer>().sprite = starSprite[1];
			}
			number++;
		}
	}

}
