/*
 * Horizontal pager that moves its own transform by pageSize per page, sliding left or right in
 * coroutines. Previous and next buttons are hidden at the first and last page. The current page's
 * dot gets the first pagination sprite and the page being left gets the second. An optional
 * animator is told whether the pages are moving.
 */
using UnityEngine;
using System.Collections;

public class PageController : MonoBehaviour
{
    public GameObject[] prvAndNextButtons;
    public GameObject[] pagination;
    public Sprite[] pageinationSprites;
    public Animator animatorObject;

	public int totalPages = 2;			// Indicates total number of pages
    public int currentPage = 1;			// Indicates the page number currently being displayed
	public float pageSize = 7.2f;			// Distance between each page.

    public float MoveSpeed = 20.0f;

    /// <summary>
    /// Goal X position, equal to -(page - 1) * pageSize; the slide coroutines run until they reach
    /// it.
    /// </summary>
    private float targetX = 0.0f;

    // Use this for initialization
    void Start ()
    {
		if(animatorObject != null)
		{
			// With an animator, the pager jumps straight to the current stage instead of starting
			// on page 1.
			showStage (GameManager.SharedInstance.CurrentStage);
		}
        else
        {
            prvAndNextButtons[0].SetActive(false);
        }
        // Marks the starting page's dot with the selected sprite.
        pagination[currentPage - 1].GetComponent<SpriteRenderer>().sprite = pageinationSprites[0];
        if (totalPages == 1)
        {
            prvAndNextButtons[1].SetActive(false);
        }
    }
	
    void Update()
    {

	}
	
	void showStage(int stageNumber)
	{
		currentPage = stageNumber;

        Vector3 tempP = transform.position;
        // For example, stage 3 with pageSize 7.2 gives X = -14.4.
        targetX = (stageNumber - 1) * (-pageSize);
        tempP.x = targetX;
        transform.position = tempP;

        // Only one of the two buttons is hidden here; with a single page, Start hides next
        // separately.
        if (stageNumber == 1)
        {
            prvAndNextButtons[0].SetActive(false);
        }
        else if (stageNumber == totalPages)
        {
            prvAndNextButtons[1].SetActive(false);
        }
	}

    private void previousButtonClicked()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        playAnimation(true);
        pagination[currentPage - 1].GetComponent<SpriteRenderer>().sprite = pageinationSprites[1];
        currentPage--;
        updatePaginationSprites();
        // Shifts the previous target rather than the current position, so the page stops exactly
        // on the page grid.
        targetX = targetX + pageSize;
        StartCoroutine(SlideRight());
        prvAndNextButtons[1].SetActive(true);
        if (currentPage == 1)
        {
            prvAndNextButtons[0].SetActive(false);
        }
    }

    private void nextButtonClicked()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        playAnimation(true);
        pagination[currentPage - 1].GetComponent<SpriteRenderer>().sprite = pageinationSprites[1];
        currentPage++;
        updatePaginationSprites();
        targetX = targetX - pageSize;
        StartCoroutine(SlideLeft());
        prvAndNextButtons[0].SetActive(true);
        if (currentPage == totalPages)
        {
            prvAndNextButtons[1].SetActive(false);
        }
        
    }

    void updatePaginationSprites()
    {
        pagination[currentPage - 1].GetComponent<SpriteRenderer>().sprite = pageinationSprites[0];
    }

	// Move left one page
	IEnumerator SlideLeft(){
        Vector3 localPos = transform.position;
        // Each frame moves by MoveSpeed * deltaTime, which can overshoot the target; the snap
        // after the loop corrects it. At 20 units per second and 60 fps, one page of 7.2 takes
        // about 22 frames.
        while (localPos.x > targetX)
        {
            playAnimation(true);
            localPos.x = localPos.x -(MoveSpeed * Time.deltaTime);
            transform.position = localPos;
		    yield return null;
	    }
        playAnimation(false);
        localPos.x = targetX;
        transform.position = localPos;
	}
	
	// Move right one page
    IEnumerator SlideRight()
    {
        Vector3 localPos = transform.position;
		while (localPos.x < targetX)
		{
            playAnimation(true);
			localPos.x = localPos.x +(MoveSpeed * Time.deltaTime);
            transform.position = localPos;
			yield return null;	
		}
        playAnimation(false);
        localPos.x = targetX;
        transform.position = localPos;
	}

    /// <summary>
    /// Without an animator this does nothing, so the pager also works with no animation.
    /// </summary>
    void playAnimation(bool move)
    {
        if (animatorObject)
        {
            animatorObject.SetBool("isMoving", move);
        }
    }
}
