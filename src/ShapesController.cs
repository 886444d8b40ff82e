/*
 * Rotates whichever shape is set as current. While a left or right rotate button is held, Update
 * turns it at rotationSpeed degrees per second. When the game is neither paused nor the ball
 * moving, LateUpdate also adds the turn angle reported by DetectTouchMovement.
 * MakeCurrentShapeGlow and MakeCurrentShapeDim pass through to the BigObjectScript under the
 * current shape.
 */
using UnityEngine;

public class ShapesController : MonoBehaviour {

	public float rotationSpeed;

	/// <summary>
	/// Sign of the button rotation: 1 rotates about negative z and -1 about positive z. For
	/// example, speed 90 at deltaTime 0.02 turns 1.8 degrees per frame.
	/// </summary>
	private int direction;

	private Transform currentShape;

	public BigObjectScript[] allShapeScript;
	private bool shouldRotateShape;
	// Use this for initialization
	void Start () {
		direction = 1;
		currentShape = null;
		shouldRotateShape = false;
	}

	/// <summary>
	/// Write-only. ShapeScript dims the old shape before setting a new one and calls glow after, so
	/// the highlight moves with the selection.
	/// </summary>
	public Transform CurrentShape{
		set{
			currentShape = value;
		}
	}
		
	// Update is called once per frame
	void Update () {

		ButtonPressRotation ();	
	}

	public void ResetAllShapes()
	{
		for (int i = 0; i < allShapeScript.Length; i++) {
			allShapeScript [i].ResetParentObjectPosition ();
		}
	}

	private void LateUpdate()
	{
		if (currentShape && !GameManager.SharedInstance.IsGamePaused && !GameManager.SharedInstance.IsBallMoving) {
			float newZ = 0;
			Quaternion qt = currentShape.rotation;

			// Calculate runs on every qualifying frame before turnAngleDelta is read.
			DetectTouchMovement.Calculate();

			if(Mathf.Abs(DetectTouchMovement.turnAngleDelta) >0)
			{
				Vector3 r = Vector3.zero;
				r.z = DetectTouchMovement.turnAngleDelta;
				// Multiplying on the right applies the turn about the shape's own local z axis.
				qt *= Quaternion.Euler(r);
			}

			currentShape.rotation = qt;
			currentShape.position += Vector3.forward * newZ;
		}
	}

	public void MakeCurrentShapeGlow()
	{
		if (currentShape) {
			currentShape.GetComponentInChildren<BigObjectScript> ().MakeGlow ();
		}
	}

	public void MakeCurrentShapeDim()
	{
		if (currentShape) {
			currentShape.GetComponentInChildren<BigObjectScript> ().MakeDim ();
		}
	}

	private void ButtonPressRotation()
	{
		if (currentShape && shouldRotateShape) {
			float dispRot = rotationSpeed * Time.deltaTime * direction;
			currentShape.Rotate (new Vector3 (0, 0, -1) * dispRot);
		}
	}


	private void RotateShape()
	{
	}


	private void StartRotationRight()
	{
		direction = 1;
		shouldRotateShape = true;
	}

	private void StartRotationLeft()
	{
		direction = -1;
		shouldRotateShape = true;
	}

	private void EndRotation()
	{
		shouldRotateShape = false;
	}
	
}
