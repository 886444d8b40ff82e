/*
 * Shows the current stage's level-select buttons, unlocking only as many as the player has
 * reached. Start flags the last level, disables the component so Unity stops calling its per-frame
 * methods, then runs UpdateLevelStates once. That method reads the shared GameManager for progress
 * and writes each unlocked button's collider, stars, sprite and label.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{

    private bool isLastLevel;

    public Sprite[] starSprites;
    public GameObject[] levelButtons;

    void Start()
    {
        if(GameManager.SharedInstance.CurrentLevel == GameManager.SharedInstance.TotalLevels) {
            isLastLevel = true;
        }

        this.enabled = false;
        UpdateLevelStates();
    }

    private void openMainMenu() {
        Application.LoadLevel(GameConstants.MainMenu);
    }

    /// <summary>
    /// Turns the global unlock count into a count within the current stage, clamped to
    /// 0..TotalLevels. With TotalLevels 10, stage 2 and 15 unlocked: 15 - 1*10 = 5, so buttons 1 to
    /// 5 unlock.
    /// </summary>
    private void UpdateLevelStates() {
        int unLockLevelsTotal = GameManager.SharedInstance.UnLockLevelsTotal;
        int stageMultiplier = GameManager.SharedInstance.CurrentStage - 1;

        int unlockLevels = unLockLevelsTotal - stageMultiplier * GameManager.SharedInstance.TotalLevels;
        if(unlockLevels > GameManager.SharedInstance.TotalLevels) {
            unlockLevels = GameManager.SharedInstance.TotalLevels;
        }

        if(unlockLevels < 0) {
            unlockLevels = 0;
        }

        Debug.Log("unlockLevels : " + unlockLevels);

        for(int i = 1; i <= unlockLevels; i++) {
            float level = GameManager.SharedInstance.GetLevelDetails(i);

            // Needs at least TotalLevels buttons in levelButtons, in level order.
            GameObject levelButton = levelButtons[(i-1)];
            levelButton.GetComponent<Collider>().enabled = true;

            LevelButtonScript levelScript = levelButton.GetComponent<LevelButtonScript>();
            levelScript.UpdateStarsSprite(level, starSprites);

            TextMesh levelText = levelButton.GetComponentInChildren<TextMesh>();
            tk2dSlicedSprite slicedSprite = levelButton.GetComponentInChildren<tk2dSlicedSprite>();
            slicedSprite.SetSprite(20);

            // Shows the global level number; in the example the labels read 11 to 15.
            levelText.text = (i + (stageMultiplier * GameManager.SharedInstance.TotalLevels)).ToString();
        }
    }
}
