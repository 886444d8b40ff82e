using UnityEngine;

/// <summary>
/// The coin that floats up from a truck with the score of a delivered box.
/// </summary>
public class FloatingCoinScripts : MonoBehaviour {

	public void UpdateTextAndPos(string text, Vector3 pos) {
		GetComponentInChildren<tk2dTextMesh> ().text = text;
		transform.position = pos;
		Destroy (gameObject, 1f);
	}
}
