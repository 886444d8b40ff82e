/*
 * Drives one draggable box in the play field. Each frame Update uses the box's local height to
 * pick a region: at or above 2 it waits hidden, at or below -7.5 it is removed, and in between it
 * is in play, where it activates once, starts sounds and timers, and scales with its distance.
 * Trigger callbacks record the truck whose name matches the box colour, and releasing the box
 * while it overlaps that truck scores it, logs it with GameManager and adds it to the Truck load.
 * Mystery and chained boxes swap spriteNumber with the hidden type in subSpriteNumber_ on their
 * first press, and subSpriteNumber_ also carries timer, bomb and sticker states that most branches
 * check.
 */
using UnityEngine;

public class boxMovement : MonoBehaviour {
    public int speed = 5;
    public GameObject explosion;
    /// <summary>
    /// Seconds left on a timer or bomb box; StartTimer counts it down, and Update keeps the child
    /// hidden once it drops below 1.
    /// </summary>
    int timecount=5;
    Animator animator;
    public Sprite newSprtie_;
    public BoxType spriteNumber;
    /// <summary>
    /// True while the box overlaps the truck matching its colour; OnUp consumes it to decide
    /// whether a release counts as a delivery.
    /// </summary>
    bool isCollided_;
    bool isDragged_;
    /// <summary>
    /// Set once the box has been in play; above height 2 it decides between hiding the box and
    /// clamping it back to 2.1.
    /// </summary>
    bool wasActive_;
    /// <summary>
    /// The truck's scale before the 0.2 stretch applied on entry, restored on exit or on delivery.
    /// </summary>
    Vector3 collidedScale_;
    GameObject collidedObject_;
    /// <summary>
    /// Set on the box's first in-play frame; applyMagnet and destroyObject do nothing until then.
    /// </summary>
    bool isActive_;
    /// <summary>
    /// Set once a sticker is pasted, a mystery box has opened or a bomb has exploded; it blocks
    /// further stickers and keeps the main sprite hidden.
    /// </summary>
    bool isChildEnabled_;
    public GameObject childBox_;
    public BoxType subSpriteNumber_;
    /// <summary>
    /// While set, Update pulls the box straight toward its colour's truck, ignoring physics.
    /// </summary>
    bool isMagnetMove_;
    public Rigidbody rb;

    public tk2dTextMesh timerText;

    // Use this for initialization
    void Start() {
        rb = GetComponent<Rigidbody>();
        GetComponent<SpriteRenderer>().enabled = false;
        animator = GetComponent<Animator>();
        isActive_ = false;
        isDragged_ = false;
        wasActive_ = false;
        isCollided_ = false;
        isChildEnabled_ = false;
        // The hidden content comes from GamePlayManager and is stored in subSpriteNumber_ until
        // the first press swaps it in.
        if( spriteNumber == BoxType.Mystery || spriteNumber == BoxType.chained) {
            subSpriteNumber_ = GamePlayManager.SharedInstance.addBoxForObj(this.gameObject);
        }
    }

    /// <summary>
    /// Repeats every second after activation; from 5 it shows 4, 3, 2, 1, and on the fifth call
    /// reaches 0 and ends.
    /// </summary>
    void StartTimer() {
        Debug.Log("StartTimer " + timecount);
        timecount--;
        if( timecount < 1) {
            GetComponent<AudioSource>().enabled = false;
            // Stops the repeat so the expiry branch below runs only once.
            CancelInvoke("StartTimer");
            childBox_.SetActive(false);
            if( subSpriteNumber_ == BoxType.Bomb) {
                if(!GameManager.SharedInstance.IsMute) {
                    AudioSource audio = GetComponent<AudioSource>();
                    audio.loop = false;
                    audio.enabled = true;
                    audio.clip =  Resources.Load("Sounds/TimerBomb", typeof(AudioClip)) as AudioClip;
                    audio.Play();
                }
                // Marking the child as enabled keeps Update from turning the main sprite back on
                // while the explosion plays.
                isChildEnabled_ = true;
                childBox_.SetActive(false);
                childBox_.GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<SpriteRenderer>().enabled = false;

                explosion.SetActive(true);
            }
            else {
                // A plain timer box that runs out costs one life and is removed.
                GamePlayManager.SharedInstance.deductLive(1);
                Destroy(gameObject);
            }
            // Gray makes none of the timer, bomb or sticker checks elsewhere match this box again.
            subSpriteNumber_ = BoxType.Gray;
            
        }
        timerText.text = timecount.ToString();
    }

    void OnDown() {
        if( spriteNumber == BoxType.Mystery || spriteNumber == BoxType.chained) {
            // After the swap spriteNumber holds the revealed type and subSpriteNumber_ holds
            // Mystery or chained, which OnUp later logs.
            BoxType tmp = spriteNumber;
            spriteNumber = subSpriteNumber_;
            subSpriteNumber_ = tmp;
            // The drag is released at once and the return skips the drag setup, so the first press
            // only opens the box.
            this.GetComponent<tk2dUIDragItem>().ButtonRelease();

            animator.SetBool("isOpen", true);
            if(!GameManager.SharedInstance.IsMute) {
                GetComponent<AudioSource>().Play();
            }
            return;
        }
        else if(spriteNumber == BoxType.Chemical || spriteNumber == BoxType.TarBox || spriteNumber == BoxType.Woods ||
                       ((subSpriteNumber_ == BoxType.Fragile || subSpriteNumber_ == BoxType.Damaged)&& !isChildEnabled_)) {
               // These types have their drag released at once, but there is no return here, so the
               // drag state below is still set.
               this.GetComponent<tk2dUIDragItem>().ButtonRelease();
        }
        else if(spriteNumber == BoxType.Black) {
            // Pressing a black box costs two lives.
            Destroy(gameObject);
            GamePlayManager.SharedInstance.deductLive(2);
        }
       
        isDragged_ = true;
        // The near-zero mass while dragging is set back to 0.1 in OnUp.
        GetComponent<Rigidbody>().mass = 0.001f;
        PlayDragEffect();
    }

    void OnUp() {
        isDragged_ = false;
        GetComponent<Rigidbody>().mass = 0.1f;

        if(isCollided_) {
            isCollided_ = false;
            GetComponent<SpriteRenderer>().enabled = false;
            PlayDropEffect();
            GamePlayManager.SharedInstance.addBoxScore(collidedObject_);
            Destroy (gameObject);

            // For special types the special type is logged instead of the colour, so an opened
            // mystery box is recorded as Mystery.
            if(subSpriteNumber_ == BoxType.Mystery || subSpriteNumber_ == BoxType.chained ||subSpriteNumber_ == BoxType.Timer || subSpriteNumber_ == BoxType.Bomb 
                || subSpriteNumber_ == BoxType.Fragile || subSpriteNumber_ == BoxType.Damaged) {
                GameManager.SharedInstance.insertBox(subSpriteNumber_, 1);
            }
            else {
                GameManager.SharedInstance.insertBox(spriteNumber, 1);
            }
            // Damaged boxes are logged but do not count toward the truck load or restore its
            // scale.
            if (subSpriteNumber_ != BoxType.Damaged) {
                collidedObject_.transform.localScale = collidedScale_;

                Truck tScript = collidedObject_.GetComponent<Truck>();
                tScript.addBoxInTruck();
            }
        }
        else {
            // A release away from the truck puts the box back at the spawn X and Z but keeps its
            // current height.
            Vector3 initialPos=  GamePlayManager.SharedInstance.initialPos;
            transform.localPosition = new Vector3(initialPos.x, transform.localPosition.y, initialPos.z);
            if (transform.localPosition.y >= 2) {
                // Clearing this makes Update hide the box again while it sits above the line.
                wasActive_ = false;
            }
        }
    }

    void OnTriggerEnter(Collider col) {
        // Damaged boxes ignore all truck triggers.
        if (subSpriteNumber_ == BoxType.Damaged) {
            return;
        }
        // Names are built from the colour index plus one, so spriteNumber 0 matches truck1 and
        // BackCollider1.
        string truckName = "truck" + ((int)spriteNumber+1);
        string backTruckName = "BackCollider" + ((int)spriteNumber+1);
        if(subSpriteNumber_ == BoxType.Timer || subSpriteNumber_ == BoxType.Bomb) {
            if(col.gameObject.name == backTruckName) {
                truckBack backTruckScript = col.gameObject.GetComponent<truckBack>();
                if (backTruckScript.parentTruck.isMagnet_ || GamePlayManager.SharedInstance.isRobotActive) {
                    applyMagnet();
                }
            }
        }
        if(col.gameObject.name == backTruckName ) {
            truckBack backTruckScript = col.gameObject.GetComponent<truckBack>();
            // Touching the back collider pulls the box in when that truck has a magnet or the
            // robot is on.
            if (backTruckScript.parentTruck.isMagnet_ || GamePlayManager.SharedInstance.isRobotActive) {
                applyMagnet();
            }
        } else if(col.gameObject.name == truckName) {

            collidedObject_ = col.gameObject;
            collidedScale_ = col.gameObject.transform.localScale;
            isCollided_ = true;
            // The truck is stretched 0.2 in Y while the box overlaps it; collidedScale_ holds the
            // size to restore.
            col.gameObject.transform.localScale = new Vector3(col.gameObject.transform.localScale.x, col.gameObject.transform.localScale.y+0.2f, col.gameObject.transform.localScale.z);
            if(isMagnetMove_ ) {
                isMagnetMove_ = false;
                // A box pulled by the magnet delivers itself on arrival, without waiting for a
                // release.
                OnUp();
            }
        }
    }

    public void applyMagnet() {
        if(isActive_) {
            SoundManager.SharedInstance.playEffect("Magnet");
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            isMagnetMove_ = true;
            // Turning the collider into a trigger and freeing the constraints lets Update move the
            // box through other colliders to the truck.
            GetComponent<BoxCollider>().isTrigger = true;
        }
    }

    public void destroyObject() {
        if(isActive_) {
            Destroy(gameObject);
        }
    }

    

    void OnTriggerExit(Collider col) {
        if (subSpriteNumber_ == BoxType.Damaged) {
            return;
        }

        string truckName = "truck" + ((int)spriteNumber+1);

        if(col.gameObject.name == truckName) {
            isCollided_ = false;
            col.gameObject.transform.localScale = collidedScale_;
        }
    }

    void animationCallBack() {
        // After the swap the truck index is the revealed colour, so the magnet check uses the
        // truck the box now belongs to.
        GameObject truckObj = GamePlayManager.SharedInstance.trucks[(int)spriteNumber];
        Truck tScript = truckObj.GetComponent<Truck>();
        if (tScript.isMagnet_ && !tScript.isLeaving_) {
            applyMagnet();
        }
        isChildEnabled_ = true;
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    void woodenAnimationCallBack() {
        // The box is frozen in place only when it is inside the play area, below height 2.
        if (transform.localPosition.y<2) {
            GetComponent<Rigidbody>().isKinematic = true;
        }
    }
    void woodenAnimationStart() {
        if (transform.localPosition.y<2) {
            GetComponent<AudioSource>().Play();
        }
    }
    void woodenAnimationComplete() {
        GamePlayManager.SharedInstance.gameOver();
    }

    public void timerEnd() {
        subSpriteNumber_  = spriteNumber;
    }

    /// <summary>
    /// Returns true only when the sticker was shown; it refuses once any child is already enabled
    /// or when the opposite sticker type is set, and it never changes subSpriteNumber_.
    /// </summary>
    public bool applyFragile(Sprite sticker, bool isFragile) {
        Debug.Log(">>>>> applyFragile");
        if (isChildEnabled_) {
            return false;
        }
        if (isFragile) {
            if (subSpriteNumber_ == BoxType.Damaged) {
                return false;
            }
        }else {
            if (subSpriteNumber_ == BoxType.Fragile) {
                return false;
            }
        }

        isChildEnabled_ = true;
        SoundManager.SharedInstance.playEffect("Paste");
        if(childBox_) {
            childBox_.SetActive(true);
            childBox_.GetComponent<SpriteRenderer>().enabled = true;
            childBox_.GetComponent<SpriteRenderer>().sprite = sticker;
        }
        return true;
    }

    // Update is called once per frame
    void Update() {
        Debug.Log("Box Velocity : " + rb.velocity);
        // With the robot on, a box that falls to 1.5 or below is removed if it is Damaged or
        // Fragile, and is otherwise pulled to its truck.
        if(GamePlayManager.SharedInstance.isRobotActive) {
            if(transform.localPosition.y <= 1.5f) {
                if (subSpriteNumber_ == BoxType.Damaged || subSpriteNumber_ == BoxType.Fragile) {
                    Destroy (gameObject);
                }
                else {
                    isMagnetMove_ = true;
                }
            }
        }
        if(isMagnetMove_) {
            Transform target = GamePlayManager.SharedInstance.trucks[(int)spriteNumber].transform;
            float step = speed * Time.deltaTime;
            // MoveTowards never overshoots; at speed 5 and 60 frames per second it moves about
            // 0.083 units per frame.
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }
        if( transform.localPosition.y >= 2) {
            if (subSpriteNumber_ == BoxType.Damaged && isChildEnabled_) {
                // A stickered damaged box counts as collided while above the line, so a release
                // there is treated as a delivery.
                isCollided_ = true;
            }
            if(!isDragged_) {
                if( !wasActive_) {
                    GetComponent<SpriteRenderer>().enabled = false;
                    if(childBox_) {
                        childBox_.SetActive(false);
                        childBox_.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
                else {
                    // A box that has been in play and is pushed above 2.2 is hidden and held at
                    // 2.1.
                    if(transform.localPosition.y >= 2.2f) {
                        GetComponent<SpriteRenderer>().enabled = false;
                        Vector3 tmpPos = transform.position;
                        tmpPos.y = 2.1f;
                        transform.position = tmpPos;
                        if(childBox_) {
                            childBox_.SetActive(false);
                            childBox_.GetComponent<SpriteRenderer>().enabled = false;
                        }
                    }
                }
            }
        }
        else if( transform.localPosition.y <= -7.5) {
            Destroy(gameObject);
            // A falling box costs one life, but a black box is only logged, so letting black boxes
            // fall is not penalised.
            if(spriteNumber != BoxType.Black) {
                GamePlayManager.SharedInstance.deductLive(1);
            }
            else {
                GameManager.SharedInstance.insertBox(spriteNumber, 1);
            }
        }
        else {
            if (subSpriteNumber_ == BoxType.Damaged && isChildEnabled_) {
                isCollided_ = false;
            }
            // This block runs only on the first in-play frame.
            if( !isActive_) {
                if(spriteNumber == BoxType.Woods) {
                    animator.SetBool("isActive", true);
                }
                isActive_ = true;
                if(subSpriteNumber_ == BoxType.Bomb || subSpriteNumber_ == BoxType.Timer || spriteNumber == BoxType.TarBox || spriteNumber == BoxType.Chemical) {
                    GetComponent<AudioSource>().Play();
                }
                if(subSpriteNumber_ == BoxType.Timer || (subSpriteNumber_ == BoxType.Bomb)) {
                    // The first tick comes after one second, then one every second.
                    InvokeRepeating("StartTimer", 1, 1);
                }
                GamePlayManager.SharedInstance.addBox();
                // With the robot on, boxes that are not a colour (type 6 and up) are removed as they enter.
                if((int)spriteNumber >= 6 && GamePlayManager.SharedInstance.isRobotActive) {
                    destroyObject();
                }
            }
            wasActive_ = true;
            // Once the child has been shown, the main sprite stays hidden unless the box carries a
            // Fragile or Damaged sticker, which the next check turns back on.
            if(!isChildEnabled_) {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            if(subSpriteNumber_ ==  BoxType.Fragile || subSpriteNumber_ == BoxType.Damaged) {
                GetComponent<SpriteRenderer>().enabled = true;
            }
            if(childBox_) {
                childBox_.SetActive(true);
                childBox_.GetComponent<SpriteRenderer>().enabled = true;
                // An expired timer keeps its child hidden, even though the lines above have just
                // shown it.
                if(timecount < 1) {
                    childBox_.SetActive(false);
                    childBox_.GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            Vector3 initialPos = GamePlayManager.SharedInstance.initialPosForDistance;

            Vector3 a = transform.localPosition-initialPos;
            // Scale grows with distance from the reference point; 7 units gives 7/35 + 0.18 =
            // 0.38, and the 0.9 cap is reached at 25.2 units.
            float distance =(a.magnitude/35)+0.18f;
            if(distance>0.9f){
                distance = 0.9f;
            }
            transform.localScale = new Vector3(distance, distance, distance);
        }
    }

    void PlayDropEffect() {
        if(!GameManager.SharedInstance.IsMute) {
            // The clip replaces whatever the shared AudioSource was playing, such as a timer
            // sound.
            GetComponent<AudioSource>().clip = Resources.Load("Sounds/Drop", typeof(AudioClip)) as AudioClip;
            GetComponent<AudioSource>().Play();
        }
    }

    void PlayDragEffect() {
        if(!GameManager.SharedInstance.IsMute) {
            GetComponent<AudioSource>().clip = Resources.Load("Sounds/Drag", typeof(AudioClip)) as AudioClip;
            GetComponent<AudioSource>().Play();
        }
    }
}
