/*
 * Keeps one persistent audio component across scenes through SharedInstance: the first instance
 * survives scene loads and later copies destroy themselves. Background music plays on the child
 * object's AudioSource and short effects on this object's own AudioSource, so an effect does not
 * cut off the music. Every play method checks GameManager.SharedInstance.IsMute first. StopBgMusic
 * silences music by setting its volume to zero rather than stopping it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public GameObject loadingPopup;
	public static SoundManager SharedInstance;
	public GameObject child;
	// Use this for initialization
	void Awake () {
	
		if (null == SharedInstance) {
			//this object will be carried to the next scene...
			DontDestroyOnLoad (gameObject);
			SharedInstance = this;
		} else {
			//there is already a music controller active.. we destroy ourselves so that existing instance keeps on playing
			Destroy (gameObject);
		}
	}

	void Start () {
	
	}

	public void hideLoadingPopup()
	{
		loadingPopup.SetActive (false);
	}

	public void showLoadingPopup()
	{
		loadingPopup.SetActive (true);
	}

	public void PlayBgMusicAgain()
	{
		if (!GameManager.SharedInstance.IsMute) {
			// Restores the volume that StopBgMusic set to 0, then plays the current clip from its
			// start.
			child.GetComponent<AudioSource>().volume=0.7f;
			child.GetComponent<AudioSource>().Play ();
			GamePlayManager.SharedInstance.treadMillSound.Play ();
		}
	}

	public void playStageSound()
	{
		if (!GameManager.SharedInstance.IsMute) {
			int currentStage = GameManager.SharedInstance.CurrentStage;
			// The clip path is built from the stage number, so stage 2 loads Sounds/Stage_2 from
			// Resources. Volume is not changed here; RadioScript calls PlayBgMusicAgain next,
			// which restores it.
			child.GetComponent<AudioSource>().clip = Resources.Load ("Sounds/Stage_"+currentStage, typeof(AudioClip)) as AudioClip;
			child.GetComponent<AudioSource>().Play ();
			GamePlayManager.SharedInstance.treadMillSound.Play ();
		}
	}

	public void PlayBgMusic()
	{	
		if (!GameManager.SharedInstance.IsMute) {
			child.GetComponent<AudioSource>().volume=1f;
			child.GetComponent<AudioSource>().clip = Resources.Load ("Sounds/Main_Menu_Background", typeof(AudioClip)) as AudioClip;
			child.GetComponent<AudioSource>().Play ();
		}
	}

	public void StopBgMusic()
	{
		// At volume 0 the clip keeps playing silently, while the treadmill sound is stopped
		// outright.
		child.GetComponent<AudioSource>().volume=0f;
		GamePlayManager.SharedInstance.treadMillSound.Stop ();
	}

	public void playEffect(string name)
	{		
		if (!GameManager.SharedInstance.IsMute) {
			// All effects share one AudioSource, so each new effect replaces the one playing.
			this.GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/" + name, typeof(AudioClip)) as AudioClip;
			this.GetComponent<AudioSource> ().Play ();
		}

	}

	public void PlayButtonEffect()
	{	
		if (!GameManager.SharedInstance.IsMute) {
			this.GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/PopSound", typeof(AudioClip)) as AudioClip;
			this.GetComponent<AudioSource> ().Play ();
		}
	}

	public void PlayCoinEffect()
	{
		if (!GameManager.SharedInstance.IsMute) {
			this.GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/coin", typeof(AudioClip)) as AudioClip;
			this.GetComponent<AudioSource> ().Play ();
		}
	}

	public void PlayStarEffect()
	{
		if (!GameManager.SharedInstance.IsMute) {
			this.GetComponent<AudioSource> ().clip = Resources.Load ("Sounds/StarCollect", typeof(AudioClip)) as AudioClip;
			this.GetComponent<AudioSource> ().Play ();
		}
	}

}
