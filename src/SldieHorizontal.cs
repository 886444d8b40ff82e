/*
 * Runs an in-level power-up panel and a sliding settings popup. Each power-up handler plays the
 * click sound and asks GamePlayManager to charge or apply the upgrade. If that fails, it stops;
 * otherwise it applies the effect and records the use in levelData. The sand watch raises gravity
 * for fifteen seconds: Update drains a progress bar and an Invoke restores gravity.
 * settingButtonClicked slides popupMenu between x 0 and x -5.7 with coroutines and ignores clicks
 * while isMoving is set.
 */
using UnityEngine;
using System.Collections;

public class SldieHorizontal : MonoBehaviour {

	/// <summary>
	/// Destination x for the running slide coroutine, set just before it starts.
	/// </summary>
	private float targetX;
	public bool isMoving;

	public GameObject popupMenu;
	public GameObject depthMask;

	public tk2dTextMesh upgradeCost;

	public tk2dUIProgressBar sandWatchProgressBar_;
	public GameObject progressBar_;

	/// <summary>
	/// Seconds left on the sand-watch effect; 0 means inactive and allows another purchase.
	/// </summary>
	float remainingTime_ = 0.0F;
	/// <summary>
	/// True while the popup rests at x 0; it changes only when a slide finishes.
	/// </summary>
	private bool isActive=true;

	public float MoveSpeed = 15.0f;

	// Use this for initialization
	void Start () {

		isMoving = false;
		upgradeCost.text = GameManager.SharedInstance.getUpgradeCost ().ToString ();
	}

	// Update is called once per frame
	void Update () {
	
		if (remainingTime_ > 0f) {
			remainingTime_ -= Time.deltaTime;
			// The bar shows the fraction of time left; for example, 6 seconds left gives 0.4.
			sandWatchProgressBar_.Value = remainingTime_/ 15f;

			if (remainingTime_ <= 0f) {
				progressBar_.SetActive (false);
			}
		}
	}

	private void SandWatchClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();

		// Clicks are ignored while the effect runs, so the timer can't be restarted or stacked.
		if (remainingTime_ <= 0f) {
			bool isSuccess = GamePlayManager.SharedInstance.subPowerUpCost(50000);
			if (!isSuccess) {
				return;
			}
			progressBar_.SetActive (true);
			remainingTime_ = 15f;
			// Adds 1.5 to the base y gravity; resetGravity sets it back to
			// GameConstants.gameGravity after the same fifteen seconds.
			Physics.gravity = new Vector3 (0, GameConstants.gameGravity+1.5f, 0);
			this.Invoke ("resetGravity", 15f);
			GameManager.SharedInstance.levelData.powerUsed ("3", 1);
		}

	}

	private void resetGravity()
	{
		progressBar_.SetActive (false);
		remainingTime_ = 0f;
		Physics.gravity = new Vector3(0,GameConstants.gameGravity , 0);
	}

	private void upgradeClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		bool isSuccess = GamePlayManager.SharedInstance.updateTrucks ();
		if (!isSuccess) {
			return;
		}

		GameManager.SharedInstance.levelData.powerUsed ("1", 1);
	}

	private void moneyPlantClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		bool isSuccess = GamePlayManager.SharedInstance.subPowerUpCost(10000);
		if (!isSuccess) {
			return;
		}

		GamePlayManager.SharedInstance.addMoneyPlant();
		GameManager.SharedInstance.levelData.powerUsed ("2", 1);
	}

	private void addLiveClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		bool isSuccess = GamePlayManager.SharedInstance.subPowerUpCost(50000);
		if (!isSuccess) {
			return;
		}

		GamePlayManager.SharedInstance.AddLive ();
		GameManager.SharedInstance.levelData.powerUsed ("5", 1);
	}

	private void robotClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		bool isSuccess = GamePlayManager.SharedInstance.subPowerUpCost(75000);
		if (!isSuccess) {
			return;
		}

		GamePlayManager.SharedInstance.applyRobot ();

		GameManager.SharedInstance.levelData.powerUsed ("7", 1);
	}

	private void settingButtonClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();
		if (!isMoving) {
			if (isActive) {
				depthMask.SetActive (true);
				targetX = -5.7f;
				StartCoroutine (MoveDown ());	
			} else {
				targetX = 0f;
				StartCoroutine (MoveUp ());
			}
		}
	}

	IEnumerator MoveDown()
	{
		isMoving = true;

		Vector3 localPos = popupMenu.transform.position;
		// Moves left at MoveSpeed units per second until past targetX; at speed 15 and 60 fps,
		// each frame moves 0.25.
		while (localPos.x > targetX) {
			localPos.x = localPos.x - MoveSpeed * Time.deltaTime;
			popupMenu.transform.position = localPos;
			yield return null;
		}

		isMoving = false;
		isActive = false;

		popupMenu.SetActive (false);

		// Snaps to targetX, since the last step usually overshoots it.
		localPos.x = targetX;
		popupMenu.transform.position = localPos;
	}

	IEnumerator MoveUp()
	{

		isMoving = true;
		// Turned back on before moving, because MoveDown deactivates it at the end.
		popupMenu.SetActive (true);
		Vector3 localPos = popupMenu.transform.position;
		while (localPos.x < targetX) {
			localPos.x = localPos.x + MoveSpeed * Time.deltaTime;
			popupMenu.transform.position = localPos;
			yield return null;
		}

		isMoving = false;
		isActive = true;
		depthMask.SetActive (false);

		localPos.x = targetX;
		popupMenu.transform.position = localPos;
	}
}
