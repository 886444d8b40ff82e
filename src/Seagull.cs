/*
 * Plays the object's AudioSource each time onAnimStart is called, but not while the game is muted.
 */
using UnityEngine;

public class Seagull : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void onAnimStart () {
		if (!GameManager.SharedInstance.IsMute) {
			this.GetComponent<AudioSource>().Play ();
		}
	}
}
