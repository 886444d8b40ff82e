using UnityEngine;

/// <summary>
/// The fragile or damaged sticker: dropped on a box of its own kind it puts itself on that box,
/// then goes back where it started for the next box.
/// </summary>
public class Sticker : MonoBehaviour {
	public bool isFragile;
	boxMovement box_;
	Vector3 initialPos_;

	void Start () {
		initialPos_ = transform.position;
	}

	void OnTriggerEnter (Collider col) {
		boxMovement box = col.gameObject.GetComponent<boxMovement> ();
		BoxType kind = isFragile ? BoxType.Fragile : BoxType.Damaged;
		if (box != null && box.subSpriteNumber_ == kind) {
			box_ = box;
		}
	}

	void OnTriggerExit (Collider col) {
		if (box_ != null && col.gameObject == box_.gameObject) {
			box_ = null;
		}
	}

	void OnUp () {
		if (box_ != null) {
			box_.applyFragile (GetComponent<SpriteRenderer> ().sprite, isFragile);
		}
		transform.position = initialPos_;
	}
}
