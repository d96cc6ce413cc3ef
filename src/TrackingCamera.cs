using UnityEngine;

public class TrackingCamera : MonoBehaviour {
    public GameObject currentTarget;
    public Vector3 offset;
    public Vector3 startOffset;

	// Use this for initialization
	void Start () {
        startOffset = this.transform.position - currentTarget.transform.position;
        offset = this.transform.position - currentTarget.transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs in LateUpdate so the camera follows the target after it has moved this frame. The
		// offset is fixed in Start.
		this.transform.position = currentTarget.transform.position + offset ;
	}
}
