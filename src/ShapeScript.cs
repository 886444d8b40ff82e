/*
 * Handles a draggable small shape. Pressing it while the game is paused or the ball is moving
 * releases the drag. Releasing it above a height threshold puts bigObject at the same spot, makes
 * that the controller's glowing current shape and hides this one. A drop below the threshold snaps
 * back to the start position.
 */
using UnityEngine;

public class ShapeScript : MonoBehaviour {

	public GameObject bigObject;
	public ShapesController shapeController;
	private float upperLimit;
	private Vector3 prevPos;
	
	// Use this for initialization
	void Start () {
		// World y above which a dropped shape counts as placed; for example, y -1.5 places it and
		// y -3 sends it back to prevPos.
		upperLimit = -2.1f;
		prevPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnDown()
	{
		if(GameManager.SharedInstance.IsGamePaused || GameManager.SharedInstance.IsBallMoving){
			GetComponent<tk2dUIDragItem> ().ButtonRelease ();	
		}
	}

	private void OnUp()
	{
		AddShapeToScene ();
	}

	private void AddShapeToScene()
	{
		float newY = transform.position.y;
		if (newY > upperLimit) {
			bigObject.transform.position = transform.position;
			bigObject.SetActive(true);
			// The old current shape is dimmed before it is replaced, so it stops glowing when the
			// new one starts.
			shapeController.MakeCurrentShapeDim();

			shapeController.CurrentShape = bigObject.transform;
			shapeController.MakeCurrentShapeGlow();

			GetComponent<tk2dUIDragItem> ().ButtonRelease ();
			gameObject.SetActive (false);
		} else {
			transform.position = prevPos;	
		}
	}

}
