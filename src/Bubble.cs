/*
 * A bubble power-up that the player taps and drags to catch a flying box. The first press charges
 * 10000 through GamePlayManager. If that succeeds, it leaves a small clone in place and enlarges
 * this bubble. Releasing sends the bubble up at 5 units per second. Touching a Flyable object low
 * enough destroys that object, credits its box type to GameManager, shows a matching sprite inside
 * the bubble and records the power as used. Reaching the upper trigger destroys the bubble.
 */
using UnityEngine;

public class Bubble : MonoBehaviour {

	public GameObject childBox_;
	private Vector3 collidedScale_;
	private GameObject collidedObject_;
	private bool isCollided_;
	private bool isActive_;
	
	public Sprite[] specialBoxes; 

	void Start () {
	
	}
	
	void Update () {
	
	}

	
	//Touch control
	void OnUp(){
		if(isActive_){
		this.GetComponent<Rigidbody>().velocity = new Vector3 (0, 5.0f, 0);
		}
	}

	void OnDown(){
		if (isCollided_) {
			// Once a box is caught, any new drag is released at once, so a filled bubble can't be
			// steered.
			this.GetComponent<tk2dUIDragItem>().ButtonRelease();
		}
		SoundManager.SharedInstance.PlayButtonEffect();		
		// First activation charges the cost, leaves a small clone in place so another bubble is
		// available, then enlarges this one.
		if(!isActive_){
			bool canMove = GamePlayManager.SharedInstance.subPowerUpCost (10000);
			
			if (!canMove) {
				return;
			}	
			isActive_ = true;
			GameObject clone = (GameObject) Instantiate( gameObject );
			clone.transform.parent = transform.parent;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
			GetComponent<SpriteRenderer>().enabled = true;
			transform.localScale = new Vector3(0.52f, 0.52f, 0.15f);
		}
	}
	
	
	// When the bubble reaches the upper trigger
	
	//collider trigger
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag == "upperTriger"){
			Destroy(gameObject);
		}
		if(isActive_ && !isCollided_)
		{
			if(col.gameObject.tag == "Flyable"){
				boxMovement box = col.gameObject.GetComponent<boxMovement>();
				
				// Catches happen only below local height 2; higher contacts are ignored.
				if( transform.localPosition.y < 2.0f ) {
					Destroy(col.gameObject);
					GetComponent<tk2dUIDragItem>().ButtonRelease();
					BoxType spriteNo = box.spriteNumber;
					childBox_.SetActive(true);
					// Chemical's sprite is the fallback for types the switch doesn't list.
					Sprite sprite = specialBoxes[0];
					GameManager.SharedInstance.insertBox(spriteNo, 1);
					switch(spriteNo) {
						case BoxType.Chemical:
							sprite = specialBoxes[0];
							break;
						case BoxType.TarBox:
							sprite = specialBoxes[1];
							break;
						case BoxType.Woods:
							sprite = specialBoxes[2];
							break;
						default:
							break;
					}
					childBox_.GetComponent<SpriteRenderer>().sprite = sprite;
					GetComponent<Rigidbody>().velocity = new Vector3 (0, 5.0f, 0);
					isCollided_ = true;
					GameManager.SharedInstance.levelData.powerUsed("4", 1);
				}
			}
		}
	}
	
	void  OnTriggerExit(Collider col){
		if(col.gameObject.tag == "Flyable"){
		}
	}
}
