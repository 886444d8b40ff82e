/*
 * Moves one delivery truck out of the scene and back, counts the boxes loaded into it and shows
 * the load on a progress bar. Start records the home scale and position and picks the exit side
 * from the sign of initialX_. addBoxInTruck compares the count with a capacity of five times the
 * truck level; reaching it starts the leaving coroutine, which slides the truck 5 units outward
 * and then hands it to GamePlayManager.reverseTruck, or else starts coming, which places it 5
 * units out and eases it home. A magnet flag is held for a given time and then cleared by a
 * delayed Invoke.
 */
using UnityEngine;
using System.Collections;

public class Truck : MonoBehaviour {
    /// <summary>
    /// Left when initialX_ is negative, otherwise Right; this picks the side the truck leaves by
    /// and returns from.
    /// </summary>
    Direction direction_;
    TruckState state_;

    /// <summary>
    /// Home X the truck eases back to in coming; its sign also sets direction_.
    /// </summary>
    public float initialX_;
    public bool isLeaving_;
    public Vector3 initialScale_;
    public Vector3 initialPos_;

    /// <summary>
    /// Kept as a float so the division in updateProgressBar gives a fraction instead of an integer
    /// division.
    /// </summary>
    public float numOfBoxes_;
    public int truckNumber_;

    public GameObject magnet_;
    public bool isMagnet_;

    public GameObject progressbarObj;
    
    // Use this for initialization
    void Start() {
        state_ = TruckState.Idle;
        initialScale_ = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        initialPos_ = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        updateTargetPos();
    }
    
    void updateTargetPos() {
        if (initialX_ < 0f) {
            direction_ = Direction.Left;
        }
        else {
            direction_ = Direction.Right;
        }
    }
    
    // Update is called once per frame
    void Update() {
    }
    
    public void setVisible(bool visible) {
        progressbarObj.SetActive(false);
    }
    
    /// <summary>
    /// With TruckLevel 2 the capacity is 10; the tenth box starts leaving, whose coroutine runs up
    /// to its first yield straight away and resets the count to 0, so the bar is then drawn at
    /// 0/10.
    /// </summary>
    public void addBoxInTruck() {
        numOfBoxes_++;
        float capacity = (GameManager.SharedInstance.TruckLevel * 5);
        if(numOfBoxes_ >= capacity) {
            leavingFunc();
        }
        updateProgressBar(capacity);
    }
    
    public void updateProgressBar(float capacity) {
        // Normally between 0 and 1, for example 3 boxes of 10 give 0.3.
        float value = numOfBoxes_ / capacity;
        progressbarObj.GetComponent<tk2dUIProgressBar>().Value = value;
    }
    
    /// <summary>
    /// A call while the magnet is already on does nothing, so it neither extends nor reschedules
    /// the running timer.
    /// </summary>
    public void addMagnet(float time) {
        if(!isMagnet_) {
            isMagnet_ = true;
            magnet_.SetActive(true);
            GamePlayManager.SharedInstance.applyMagnetOn(truckNumber_);
            // The method name string must match removeMagnet exactly, because Invoke looks it up
            // by name.
            Invoke("removeMagnet", time);
        }
    }
    
    void removeMagnet() {
        isMagnet_ = false;
        magnet_.SetActive(false);
    }
    
    public void comingFunc() {
        updateTargetPos();
        StartCoroutine(coming());
    }
    
    public void leavingFunc() {
        StartCoroutine(leaving());
    }
    
    IEnumerator leaving() {
        numOfBoxes_ = 0f;
        isLeaving_ = true;
        state_ = TruckState.Leaving;
        // Outward offset of 5 units on the truck's side, the same distance coming uses to place
        // the truck before it eases in.
        float delta = 5f;
        // A truck on the left moves 5 units in the negative X direction.
        if (direction_ == Direction.Left) {
            delta = -5f;
        }
        
        float smoothing = GamePlayManager.SharedInstance.smoothing;
        Vector3 truckPos = transform.position;
        Vector3 targetPos = new Vector3(truckPos.x+delta, truckPos.y, truckPos.z);

        // Each frame the Lerp covers a fraction smoothing times deltaTime of the remaining gap, so
        // the truck slows as it nears the target and the loop ends within 0.05 units; with
        // smoothing 5 at 60 frames per second that is about 8 percent per frame.
        while(Vector3.Distance(transform.position, targetPos) > 0.05f) {
            transform.position = Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime);
            yield return null;
        }

        if(isLeaving_) {
            GamePlayManager.SharedInstance.reverseTruck(this.gameObject);
        }
        else {
            comingFunc();
        }

        isLeaving_ = false;
    }
    
    IEnumerator coming() {
        state_ = TruckState.Coming;
        transform.localScale = initialScale_;
        float delta = 5f;
        if (direction_ == Direction.Left) {
            delta = -5f;
        }
        // The truck starts 5 units beyond home on its own side, for example initialX_ -3 puts it
        // at -8, and keeps the Y and Z recorded in Start.
        transform.position = new Vector3(delta+initialX_, initialPos_.y, initialPos_.z);

        float smoothing = GamePlayManager.SharedInstance.smoothing;
        Vector3 truckPos = transform.position;
        Vector3 targetPos = new Vector3(initialX_, truckPos.y, truckPos.z);

        while(Vector3.Distance(transform.position, targetPos) > 0.05f) {
            transform.position = Vector3.Lerp(transform.position, targetPos, smoothing * Time.deltaTime);
            yield return null;
        }

        // Snaps onto the target because the eased approach stops up to 0.05 units short.
        transform.position = targetPos;
        state_ = TruckState.Idle;
    }
}
