/*
 * Picks which tutorial image to show when a level starts, based on the level data, and passes UI
 * focus to the objective object once the tutorial is dismissed, destroyed or has nothing to show.
 * The checks run in order, and the first one that matches wins.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public GameObject objective;
    
    // Use this for initialization
    void Start() {
        // new_box is offset by 5, so new_box 7 gives 2 and loads Tutorial_Box_2; any value of 6 or
        // below skips the box tutorial.
        int boxData = GameManager.SharedInstance.levelData.new_box - 5;
        int powerData = GameManager.SharedInstance.levelData.new_power;
        PreviousSceneLoader.SharedInstance.setCurrentUI(gameObject, false);
        
        // Stage 1, level 1 is checked first, so it always shows Box_1 whatever the level data
        // says.
        if(GameManager.SharedInstance.CurrentStage == 1 && GameManager.SharedInstance.CurrentLevel == 1) {
            spriteRenderer.sprite = Resources.Load("CargoShalgo/Tutorials/Tutorial_Box_1", typeof(Sprite)) as Sprite;
        }
        else if( boxData > 1) {
            spriteRenderer.sprite = Resources.Load("CargoShalgo/Tutorials/Tutorial_Box_" + boxData, typeof(Sprite)) as Sprite;
        } 
        else if(powerData > 0) {
            spriteRenderer.sprite = Resources.Load("CargoShalgo/Tutorials/Tutorial_Power_" + powerData, typeof(Sprite)) as Sprite;
        }
        else {
            // With no tutorial to show, the screen hides itself and hands focus straight to the
            // objective.
            this.gameObject.SetActive(false);
            PreviousSceneLoader.SharedInstance.setCurrentUI(objective, false);
        }
    }
    
    void OnDestroy() {
        PreviousSceneLoader.SharedInstance.setCurrentUI(objective, false);
    }
    
    void OkClick() {
        this.gameObject.SetActive(false);
        SoundManager.SharedInstance.PlayButtonEffect();
        PreviousSceneLoader.SharedInstance.setCurrentUI(objective, false);
    }
}
