/*
 * Popup for a result board that starts its animator with StatNo 1 and fills the board's star slots
 * from a score.
 */
using UnityEngine;

public class PopUPAnim : MonoBehaviour
{
    private Animator animator;
    public Sprite[] starSprite;

    public GameObject[] boardStars;
	// Use this for initialization
	void Start ()
    {
        // Disables only this behaviour's per-frame updates; the public methods still work.
        this.enabled = false;
        animator = GetComponent<Animator>();
	}


    public void PopIn()
    {
        animator.SetInteger("StatNo", 1);
    }

    public void PopOut()
    {

    }

    /// <summary>
    /// Each whole point sets a full star and a leftover fraction sets the second sprite. For
    /// example, 2.5 gives full, full, then second sprite, while 2 sets two full stars and leaves
    /// later slots unchanged.
    /// </summary>
    public void UpdateStarsSprite(float points)
    {
        int index = 0;
        while (points > 0)
        {
            points--;
            if (points >= 0.0f)
            {
                boardStars[index].GetComponent<SpriteRenderer>().sprite = starSprite[0];
            }
            else
            {
                boardStars[index].GetComponent<SpriteRenderer>().sprite = starSprite[1];
            }
            index++;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
