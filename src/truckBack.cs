using UnityEngine;

/// <summary>
/// Marks the back of a truck; boxMovement reads parentTruck here to check that truck's magnet.
/// </summary>
public class truckBack : MonoBehaviour {
    public Truck parentTruck;

    // Use this for initialization
    void Start() {
    }
    
    // Update is called once per frame
    void Update() {
    }

    void OnTriggerEnter(Collider col) {
        if(col.gameObject.tag == "truckBack") {
           }
    }
    
}
