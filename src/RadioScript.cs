/*
 * Manages an in-game sound toggle. On start, it hides the sound hint if it was already dismissed,
 * or else schedules its removal after five seconds. RadioButtonClick flips the shared mute flag
 * and saves it under "mute_". It then restarts or stops the music and shows or hides the animators
 * to match.
 */
using UnityEngine;

public class RadioScript : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key that holds 1 once the hint has been dismissed, by timeout or by click; a
	/// missing key reads as 0.
	/// </summary>
	private const string sound_tutorial = "sound_tutorial";

	public Animator[] animators;
	public GameObject soundTutorial;

	// Use this for initialization
	void Start () {

		if ((null!= soundTutorial) && PlayerPrefs.GetInt (sound_tutorial, 0)==1)
		{
			soundTutorial.SetActive (false);
		} else {
			// Also reached when soundTutorial is null; removeTutorial then does nothing.
			Invoke ("removeTutorial", 5f);
		}

		if (GameManager.SharedInstance.IsMute) {
			for (int i=0; i<animators.Length; i++)
			{
				animators [i].enabled = false;
				animators [i].gameObject.SetActive (false);
			}
		}
	}

	private void removeTutorial()
	{
		if (null != soundTutorial) {
			soundTutorial.SetActive (false);
			PlayerPrefs.SetInt (sound_tutorial, 1);
		}
	}

	private void RadioButtonClick()
	{
		if ((null!= soundTutorial) && PlayerPrefs.GetInt (sound_tutorial, 0) == 0) {
			soundTutorial.SetActive (false);
			PlayerPrefs.SetInt (sound_tutorial, 1);
			// Stops the scheduled removeTutorial from firing later, since the click has already
			// done its work.
			this.CancelInvoke ("removeTutorial");
		}

		if (GameManager.SharedInstance.IsMute) {
			PlayerPrefs.SetInt ("mute_", 0);
			GameManager.SharedInstance.IsMute = false;
			SoundManager.SharedInstance.playStageSound ();
			SoundManager.SharedInstance.PlayBgMusicAgain ();

			for (int i = 0; i < animators.Length; i++) {
				animators[i].gameObject.SetActive (true);
				animators [i].enabled = true;
			}
		} else {
			PlayerPrefs.SetInt ("mute_", 1);
			GameManager.SharedInstance.IsMute = true;

			SoundManager.SharedInstance.StopBgMusic ();
			for (int i = 0; i < animators.Length; i++) {
				animators [i].enabled = false;
				animators [i].gameObject.SetActive (false);
			}
		}
	}
}
