/*
 * Shows a star after a delay, sets its animation state and plays the star sound shortly after.
 */
using UnityEngine;

public class StarAnimScript : MonoBehaviour {

	public Animator animator;
	public SpriteRenderer spriteRnder;
	private int state;

	// Use this for initialization
	void Start () {
	
	}

	public void PlayAnimation(int state)
	{
		this.state = state;
		// state is also the delay in seconds, so state 2 appears after 2 seconds, with the sound
		// 0.75 seconds later.
		Invoke ("AppearStar", state);
	}

	private void AppearStar()
	{
		gameObject.SetActive (true);
		animator.SetInteger ("state_no", state);
		Invoke ("PlaySound", 0.75f);
	}

	private void PlaySound()
	{
		SoundManager.SharedInstance.PlayStarEffect ();
	}
}
