/*
 * Runs the player's ball through a round. The ball waits kinematic at its start point until
 * RollBall launches it, and is then polled once a second until it stops or ten polls pass; at that
 * point it is put back and a life is spent. Entering a trigger counts as a win: stars are scored
 * from the remaining lives and the game pauses. GameManager's IsBallMoving flag is shared with
 * other scripts and gates both launching and shape dragging.
 */
using UnityEngine;

public class BallScripts : MonoBehaviour {

	int secPass;
	/// <summary>
	/// This starts at 6 and is halved into the star value as a float, so 6 lives give 3 and 5 lives
	/// give 2.5.
	/// </summary>
	float noOfLives;
	Vector3 initPos;
	bool isBallOnGround = false;
	public AudioClip clapSound;
	public AudioClip resetSound;
	public AudioClip bounceSound;
	public AudioClip garbageSound;
	public PopUPAnim winnerPopUp;
	public PopUPAnim gameOverPopUp;
	public GameObject[] lifeBalls;
	private bool isWinner;
	
	void Start () {
		secPass = 0;
		noOfLives = 6;
		isWinner = false;
		this.enabled = false;
		isBallOnGround = false;
		this.GetComponent<Collider2D>().enabled = true;
		initPos = transform.position;
		this.GetComponent<Rigidbody2D>().isKinematic = true;
		GameManager.SharedInstance.IsBallMoving = false;	
	}
	
	void LateUpdate () {
	

	}

	void RollBall() {
		if(GameManager.SharedInstance.IsBallMoving == false)	{
			this.GetComponent<Collider2D>().enabled = true;	
			this.GetComponent<Rigidbody2D>().isKinematic = false;
			this.GetComponent<Rigidbody2D>().gravityScale = 1;
			
			// Polling begins one second after launch and repeats every second; ResetBall and
			// OnTriggerEnter2D cancel it.
			InvokeRepeating("CheckForReset",1,1);
			GameManager.SharedInstance.IsBallMoving = true;
		}
	}

	void CheckForReset() {
		secPass ++;
		// Resets when the body is fully at rest, or on the tenth poll, about ten seconds after
		// launch.
		if(this.GetComponent<Rigidbody2D>().velocity == Vector2.zero || secPass == 10) {
			ResetBall();
		}
	}

	void ResetBall() {
		secPass = 0;
		// With more than one life left, the ball is made still and kinematic at initPos so it can
		// be rolled again. On the last life it stays put, and TakeLife raises game over.
		if(noOfLives > 1) {
			TakeLife();	
			this.enabled = false;
				isBallOnGround = false;
				this.GetComponent<Collider2D>().enabled = true;
				this.GetComponent<Rigidbody2D>().gravityScale = 0;
				this.GetComponent<Rigidbody2D>().isKinematic = true;
				this.GetComponent<Rigidbody2D>().angularVelocity = 0;
				this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				transform.position = initPos;
				GameManager.SharedInstance.IsBallMoving = false;
				
				GetComponent<AudioSource>().volume = 1f;
				GetComponent<AudioSource>().PlayOneShot(resetSound);
		} else {
			TakeLife();
		}
		// Stops polling in both branches; secPass was already zeroed, so the next launch starts a
		// fresh count.
		CancelInvoke();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		// Only the first trigger entry counts, because isWinner is set after it.
		if(isWinner == false) {
			CancelInvoke();	
			winnerPopUp.UpdateStarsSprite((noOfLives/2));
			winnerPopUp.PopIn();

			OnCompleteLevel();
			PlayGarbageEffect();
			
			other.gameObject.transform.GetChild(0).GetComponent<Collider2D>().enabled = true;
			
			CancelInvoke();
       		Invoke("PlayClapSound", 1f);
		}
		isWinner = true;

	} 
	
	void OnCollisionEnter2D(Collision2D coll) {
		this.enabled = true;
		string tagName = coll.gameObject.tag;
		if(tagName == "Ground") {
			isBallOnGround = true;
			PlayBounceEffect();
		} else if(tagName == "Garbage") {
		} else {
			PlayBounceEffect();
		}
	}
	
	void TakeLife() {
		noOfLives --;
		// The count drops before indexing, so with 6 icons the first loss hides index 5 and the
		// last hides index 0.
		lifeBalls[(int)noOfLives].SetActive(false);
		if(noOfLives == 0) {
			gameOverPopUp.PopIn();
			GameManager.SharedInstance.IsGamePaused = true;
		}
	}
	
	void PlayGarbageEffect() {
		GetComponent<AudioSource>().volume = 1f;
		GetComponent<AudioSource>().PlayOneShot(garbageSound);
	}
	
	void PlayBounceEffect() {
		Debug.Log(GetComponent<Rigidbody2D>().velocity.y);
		// Volume follows vertical speed. AudioSource clamps volume to 0..1, so negative values are
		// silent and values above 1 play at full.
		GetComponent<AudioSource>().volume = GetComponent<Rigidbody2D>().velocity.y;
		GetComponent<AudioSource>().PlayOneShot(bounceSound);
	}
	
	
	void PlayClapSound() {
		Debug.Log(clapSound);
		GetComponent<AudioSource>().volume = 1f;
		GetComponent<AudioSource>().PlayOneShot(clapSound);
	}
	
	void OnCompleteLevel() {
		GameManager.SharedInstance.UpdateLevelDetail(noOfLives/2);
		GameManager.SharedInstance.UpdateUnlockLevelCount();
		GameManager.SharedInstance.IsGamePaused = true;
	}
}
