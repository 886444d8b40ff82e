/*
 * Shows a mute icon that mirrors the shared mute flag, and starts menu music on load when sound is
 * on. soundClicked toggles the flag, saves it under "mute_", and starts or stops the background
 * music.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour {

	public GameObject muteIcon;

	// Use this for initialization
	void Start () {

		if (GameManager.SharedInstance.IsMute) {
			muteIcon.SetActive (true);
		} else {
			SoundManager.SharedInstance.PlayBgMusic();
			muteIcon.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void soundClicked()
	{		
		if (GameManager.SharedInstance.IsMute) {
			GameManager.SharedInstance.IsMute = false;
			PlayerPrefs.SetInt ("mute_", 0);
			muteIcon.SetActive (false);

			// IsMute is cleared first, because PlayBgMusic and PlayButtonEffect do nothing while
			// it is true.
			SoundManager.SharedInstance.PlayBgMusic ();
			SoundManager.SharedInstance.PlayButtonEffect ();
		} else {
			// The click sound plays before muting, because PlayButtonEffect is skipped once IsMute
			// is true.
			SoundManager.SharedInstance.PlayButtonEffect ();

			GameManager.SharedInstance.IsMute = true;
			PlayerPrefs.SetInt ("mute_", 1);

			muteIcon.SetActive (true);
			SoundManager.SharedInstance.StopBgMusic();
		}
	}

}
