/*
 * Toggles a pause menu through the animator's stateNumber, where 1 means paused and 2 means
 * resuming. Gravity is cut at once on pause, but time stops only when pausedAnimationComplete
 * runs. Resuming restarts time immediately and restores gravity only in resumedAnimationComplete.
 */
using UnityEngine;

public class PausedSetting : MonoBehaviour
{
    Animator menuAnimator;
	// Use this for initialization
	void Start ()
    {
        menuAnimator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void pausedClicked()
    {
        // Runs on both pause and resume, so gravity stays zero until resumedAnimationComplete.
        Physics.gravity = Vector3.zero;
        int stateNumber = menuAnimator.GetInteger("stateNumber");
        if (stateNumber == 1)
        {
            resumeClicked();
        }
        else
        {
            SoundManager.SharedInstance.PlayButtonEffect();
            menuAnimator.SetInteger("stateNumber", 1);
        }
    }

    void resumeClicked()
    {
        SoundManager.SharedInstance.PlayButtonEffect();
        Debug.Log("resumeClicked");
        Time.timeScale = 1;
        menuAnimator.SetInteger("stateNumber",2);
    }
    void resumedAnimationComplete()
    {
        Physics.gravity = new Vector3(0.0f, GameConstants.gameGravity, 0.0f);
    }
    void pausedAnimationComplete()
    {
        // Time stops only now, so the pause animation plays at normal speed first.
        Time.timeScale = 0;
    }

    void pausedAnimationSound()
    {
        SoundManager.SharedInstance.playEffect("Pause_remotePop");
    }
}
