/*
 * Backs a share popup. Each button plays the click sound; FBShare and TwitterShare build a message
 * and pass it to SocialManager, and CrossButtonClicked destroys the popup. When shareScore is set,
 * both messages include the current score from GamePlayManager instead of the general invitation.
 */
using UnityEngine;

public class ShareScript : MonoBehaviour {

	public bool shareScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void CrossButtonClicked()
	{
		SoundManager.SharedInstance.PlayButtonEffect ();

		Debug.Log ("CrossButtonClicked");
		Destroy (gameObject);
	}

	private void FBShare(){

		SoundManager.SharedInstance.PlayButtonEffect ();
		string shareString = getShareText();

		SocialManager.SharedInstance.Share("Crago Shalgo", shareString);
	}

	private void TwitterShare(){
		SoundManager.SharedInstance.PlayButtonEffect ();
		string shareText = getTwitterShareText ();
		SocialManager.SharedInstance.TweetScore (shareText);
	}

	string getShareText()
	{
		string shareText = "Hey buddy \nWe get so many game invites but you got to check this one out! It's so cool and catchy! I love the gameplay and the unique boxes raise \nthe fun bar !! Download Cargo Shalgo Now!! ";

		// The score is placed in the text, so score_ 1200 gives a message saying 1200 coins were
		// earned.
		if (true == shareScore) {
			shareText = "Hi \nThis has to be the coolest game. You are assigned a truck delivery task and each loaded box makes you money. I just earned " + GamePlayManager.SharedInstance.score_ + " Coins. Join the fun and download Cargo Shalgo now!";
		}

		return shareText;
	}

	string getTwitterShareText()
	{
		// Shorter than the Facebook text and has no line breaks.
		string shareText = "It's so cool and catchy! I love the gameplay and the unique boxes raise the fun bar !! Download Cargo Shalgo Now!!";

		if (true == shareScore) {
			shareText = "I just earned " + GamePlayManager.SharedInstance.score_ + " Coins. Join the fun and download Cargo Shalgo now!";
		}

		return shareText;
	}


}
