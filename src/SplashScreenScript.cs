/*
 * Waits 2.5 seconds after start, then loads the scene at build index 3 and calls
 * PreviousSceneLoader's AddCurrentSceneToLoadedScenes.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke ("SwitchToMainMenu", 2.5f);
	}

	void SwitchToMainMenu()
	{
		Application.LoadLevel (3);
		PreviousSceneLoader.SharedInstance.AddCurrentSceneToLoadedScenes();
	}

}
