using UnityEngine;

public class ParallaxScroll : MonoBehaviour {
	public float scrollSpeed;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Based on total elapsed time, so the offset grows without bound and relies on texture
        // wrapping.
        float offset = Time.time * scrollSpeed;
        GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
	}
}
