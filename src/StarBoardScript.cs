/*
 * Sets the board's star sprites from a points value, using the full and half star sprites.
 */
using UnityEngine;

public class StarBoardScript : MonoBehaviour {

	public Sprite fullStarSprite;
	public Sprite halfStarSprite;
	public GameObject[] boardStars;

	// Use this for initialization
	void Start () {
	
	}

	public void UpdateStarsSprite(float points)
	{
		int number = 0;
		// Whole points give full stars and a remaining fraction gives a half star; for example,
		// 1.5 gives one full star and then one half star.
		while (points > 0) {
			points--;

			//set half or full star
			if (points >= 0) {
				boardStars[number].GetComponent<SpriteRenderer>().sprite = fullStarSprite;
			} else {
				boardStars[number].GetComponent<SpriteRenderer>().sprite = halfStarSprite;
			}
			number++;
		}
	}
}
