using UnityEngine;

public class PowerUps : MonoBehaviour
{
    public GameObject powerPrefab_;
	
    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    // Mouse down event handler
    void OnDown()
    {
        // Each press spawns a new instance as a child, in front of the button at z -1.
        GameObject powerObj = (GameObject)Instantiate(powerPrefab_);
        powerObj.transform.parent = transform;
        powerObj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        powerObj.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);

    }
}
