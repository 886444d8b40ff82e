/*
 * Holds one level button's number and star board. It starts a level through GameManager and fills
 * the stars from a points value.
 */
using UnityEngine;

public class LevelButtonScript : MonoBehaviour {

	public int levelNo;
	public GameObject starBoard; 
	public GameObject[] boardStars;
	// Use this for initialization
	void Start () {
		this.enabled = false;
	
	}
	
	void LoadLevel()
	{			
		SoundManager.SharedInstance.PlayButtonEffect();
		GameManager.SharedInstance.loadLevel(levelNo);
		SoundManager.SharedInstance.playStageSound();

	}
	
	public void UpdateStarsSprite(float points,Sprite[] starSprite)
	{
		int starCount = 0;
		// For example, 2.5 points gives two starSprite[0] stars (1.5 and 0.5 left) and a third
		// with starSprite[1] (-0.5 left).
		while(points > 0)
		{
			points--;
			if(points >=0)
			{
				boardStars[starCount].GetComponent<SpriteRenderer>().sprite = starSprite[0];
			}
			else
			{
				boardStars[starCount].GetComponent<SpriteRenderer>().sprite = starSprite[1];
			}
			starCount++;
		}
		starBoard.SetActive(true);
	}
}
