/*
 * Lets the player drag a child piece to move its parent shape. While it is held, the piece is
 * dynamic and the parent is marked as the controller's current, glowing shape. On release it turns
 * kinematic again, the controller resets all shapes, and the parent is lifted back to lowerLimit
 * if it sank below it. Presses are refused while the game is paused or the ball is moving.
 */
using UnityEngine;

public class BigObjectScript : MonoBehaviour {
	public float lowerLimit;
	public GameObject parentObject;
	BigObjectScript otherObject;
	GameObject glow;
	ShapesController shapeController;
	void Start () {
		this.GetComponent<Rigidbody2D>().mass = 1000000;
		this.GetComponent<Rigidbody2D>().isKinematic = true;
		glow = transform.GetChild(0).gameObject;
		GameObject shapeControllerObj = GameObject.FindGameObjectWithTag("ShapeController");
		shapeController = shapeControllerObj.GetComponent <ShapesController> ();
	}
	
	void Update () {
	}
	
	void OnDown() {
		if(GameManager.SharedInstance.IsGamePaused || GameManager.SharedInstance.IsBallMoving) {
			parentObject.GetComponent<tk2dUIDragItem>().ButtonRelease();
			
		} else {
			this.GetComponent<Rigidbody2D>().isKinematic = false;
			shapeController.MakeCurrentShapeDim();
			shapeController.CurrentShape = parentObject.transform;
			MakeGlow();
		}
	}
	
	void OnUp() {
		this.GetComponent<Rigidbody2D>().isKinematic = true;
		shapeController.ResetAllShapes();	
		CheckForUnderGround();
	}
	
	void CheckForUnderGround() {
		Vector3 pos = parentObject.transform.position;
		
		if(pos.y < lowerLimit) {
			parentObject.transform.position = new Vector3(pos.x, lowerLimit, pos.z);
		}
	}
	
	public void MakeGlow() {
		glow.SetActive(true);
	}
	 
	public void MakeDim() {
		glow.SetActive(false);
	}
	
	public void ResetParentObjectPosition() {
		Vector3 local = transform.localPosition;
		Vector3 glob = parentObject.transform.localPosition;
		// Folds this child's local offset into the parent's position and zeroes the child, so the
		// shape ends where the piece was dragged. For example, parent (1,2) plus offset (0.5,-1)
		// gives (1.5,1).
		parentObject.transform.position = new Vector3(glob.x + local.x, glob.y + local.y, glob.z);
		transform.localPosition = Vector3.zero;
	}
}
