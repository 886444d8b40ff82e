/*
 * Magnet power-up that is bought on press, dragged onto a truck and installed on release. OnDown
 * charges the cost, leaves a clone behind as the new button and enlarges this instance for
 * dragging. The trigger handlers track one highlighted truck at a time and restore its saved
 * scale. OnUp gives that truck the magnet, records its number and the power use, then removes the
 * dragged instance.
 */
using UnityEngine;


public class Magnet : MonoBehaviour
{
    /// <summary>
    /// Truck scale saved before the highlight, restored on exit, on switching trucks and on drop.
    /// </summary>
    private Vector3 collidedScale_;
    private GameObject collidedObject_;
    private bool isCollided_ = false;
    /// <summary>
    /// Set only after the purchase succeeds; it gates installation and self-destruction in OnUp.
    /// </summary>
    private bool isActive_ = false;
	
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnUp()
    {
        if (isCollided_)
        {
            isCollided_ = false;
            // Undo the enlarged highlight on every drop, paid or not, so the truck keeps its own
            // scale.
            collidedObject_.transform.localScale = collidedScale_;
            
            // Only a paid magnet is installed and counted.
            if (isActive_)
            {
                GetComponent<SpriteRenderer>().enabled = false;
                //enable magnet on this conveyer
                Truck t = collidedObject_.GetComponent<Truck>();
                GamePlayManager.SharedInstance.magnetTruckNumber_ = t.truckNumber_;
                t.addMagnet(15.0f);

                GameManager.SharedInstance.levelData.powerUsed("6", 1);
            }
        }
        // A paid magnet is destroyed even when released away from a truck, so it is used up either
        // way.
        if (isActive_)
        {
            Destroy(gameObject);
        }
    }


    // Mouse down event handler
    void OnDown()
    {
        if (isCollided_)
        {
            GetComponent<tk2dUIDragItem>().ButtonRelease();
        }
        SoundManager.SharedInstance.PlayButtonEffect();
        if(!isActive_)
        {
            // A false result means the cost was not paid, so nothing is cloned and the magnet
            // stays inactive.
            bool isLevel = GamePlayManager.SharedInstance.subPowerUpCost(50000);
            if (!isLevel)
            {
                return;
            }

            isActive_ = true;
            // The clone stays at the original spot as the next button, while this instance becomes
            // the dragged magnet.
            GameObject magObj = (GameObject)Instantiate(gameObject);
            magObj.transform.parent = transform.parent;
            magObj.transform.localPosition = transform.localPosition;
            magObj.transform.localScale = new Vector3(0.1f,0.27f,0.15f);
            GetComponent<SpriteRenderer>().enabled = true;
            transform.localScale = new Vector3(0.52f, 0.52f, 0.15f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "truck")
        {
            // When moving straight onto another truck, restore the previous one first, or it would
            // stay enlarged.
            if (isCollided_)
            {
                collidedObject_.transform.localScale = collidedScale_;
            }
            collidedObject_ = col.gameObject;
            collidedScale_ = col.gameObject.transform.localScale;
            isCollided_ = true;
            // Raises only the Y scale, for example (1, 1, 1) becomes (1, 1.2, 1).
            col.gameObject.transform.localScale = new Vector3(col.gameObject.transform.localScale.x, col.gameObject.transform.localScale.y + 0.2f, col.gameObject.transform.localScale.z);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "truck")
        {
            // Only leaving the current truck clears it, so exiting an older truck does not undo
            // the new highlight.
            if (col.gameObject == collidedObject_)
            {
                isCollided_ = false;
                collidedObject_.transform.localScale = collidedScale_;
            }
        }
    }
}
