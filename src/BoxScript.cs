/*
 * Shows one box entry by setting its sprite and count text and making it visible.
 */
using UnityEngine;

public class BoxScript : MonoBehaviour {
	public GameObject tickObj;
	public tk2dTextMesh boxCount;
	public SpriteRenderer boxSprite;

	void Start () {
	
	}
	
	public void UpdateBox(Sprite sprite, int count) {
		boxSprite.sprite = sprite;
		boxCount.text = count.ToString();
		gameObject.SetActive(true);
	}
}
