/*
 * Fills a bar with either an mm:ss timer or a coin count, shows the matching icon and makes the
 * bar visible.
 */
using UnityEngine;

public class BarScript : MonoBehaviour {
	public tk2dTextMesh barText;
	public GameObject timerImage;
	public GameObject coinImage;

	void Start () {
	
	}
	
	public void PopulateTimerBar(int time) {
		// For example, 125 seconds gives 2 and 5, shown as 02:05.
		int min = time / 60;
		int sec = time % 60;
		timerImage.SetActive(true);
		string dispTime = string.Format("{0:00}:{1:00}",min,sec);
		barText.text = dispTime;
		gameObject.SetActive(true);
	}

	public void PopulateCoinBar(int coin) {
		coinImage.SetActive(true);
		barText.text = coin.ToString();
		gameObject.SetActive(true);
	}
}
