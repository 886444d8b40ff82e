// A small working replacement for the 2D Toolkit UI classes the scripts use: a text label, a
// progress bar, a sliced sprite and the drag handle. Its buttons reach the scripts by SendMessage.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
}

// Value runs from 0 to 1.
public class tk2dUIProgressBar : MonoBehaviour {
	public float Value;
}

public class tk2dSlicedSprite : MonoBehaviour {
	public int spriteId;

	public void SetSprite(int newSpriteId) {
		spriteId = newSpriteId;
	}
}

// While pressed, it moves its object to the touch; ButtonRelease ends the drag, so the object stays
// where it is until the next press. The host presses, moves and lifts through it.
public class tk2dUIDragItem : MonoBehaviour {
	bool pressed;

	public void ButtonRelease() {
		pressed = false;
	}

	public void Press(GameObject touched) {
		pressed = true;
		touched.SendMessage("OnDown");
	}

	public void Move(Vector3 touch) {
		if (pressed) {
			transform.position = touch;
		}
	}

	public void Lift(GameObject touched) {
		pressed = false;
		touched.SendMessage("OnUp");
	}
}
