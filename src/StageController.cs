/*
 * At start, enables the collider of each unlocked stage's button and sets its stars from that
 * stage's points.
 */
using UnityEngine;

public class StageController : MonoBehaviour {

	private bool isLastLevel;
	public Sprite[] starSprites;

	public GameObject[] StageButtons;

	// Use this for initialization
	void Start () {

		this.enabled = false;
		UpdateStageStates ();
	}

	private void UpdateStageStates()
	{
		int unlockStages = GameManager.SharedInstance.UnLockStages;

		// Stage numbers start at 1 while StageButtons starts at 0, so stage n uses element n-1;
		// for example, 3 unlocked stages use elements 0 to 2.
		for (int stageNo = 1; stageNo <= unlockStages; stageNo++) {
		
			float points = GameManager.SharedInstance.GetStageDetails(stageNo);

			GameObject stageButton = StageButtons[stageNo-1];

			stageButton.GetComponent<Collider> ().enabled = true;

			StageButtonScript stageButtonScript = stageButton.GetComponent<StageButtonScript>();
			stageButtonScript.UpdateStarsSprite (points, starSprites);
		}
	}
}
