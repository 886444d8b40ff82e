/*
 * Steps through a fixed set of tutorial images with previous and next buttons, hiding each button
 * at its end of the range and closing the panel on OK.
 */
using UnityEngine;

public class MainTutorial : MonoBehaviour
{
    private int currentTutorialIndex = 0;

    public GameObject prvButton;
    public GameObject nextButton;
    public Sprite[] tutorialsSprite;
    public SpriteRenderer tutorialRenderer;

    // Use this for initialization
    void Start()
    {
        currentTutorialIndex = 0;
        prvButton.SetActive(false);
        // A single image means there is nothing to step to, so both buttons start hidden.
        if (tutorialsSprite.Length == 1)
        {
            nextButton.SetActive(false);
        }
        tutorialRenderer.sprite = tutorialsSprite[currentTutorialIndex];
    }

    void OkButtonClick()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        gameObject.SetActive(false);
    }

    private void PrevButtonClick()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        currentTutorialIndex--;
        nextButton.SetActive(true);
        if(currentTutorialIndex == 0)
        {
            prvButton.SetActive(false);
        }
        tutorialRenderer.sprite = tutorialsSprite[currentTutorialIndex];
    }

    private void NextButtonClick()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        currentTutorialIndex++;
        prvButton.SetActive(true);
        // Hides next at the last index, for example with three sprites at index 2, since 2 >= 3 -
        // 1.
        if(currentTutorialIndex >= (tutorialsSprite.Length - 1))
        {
            nextButton.SetActive(false);
        }
        tutorialRenderer.sprite = tutorialsSprite[currentTutorialIndex];
    }
}
