using UnityEngine;

public class GravityAttractor : MonoBehaviour {
    public Rigidbody rb;
    public bool isRepulsor;
    public bool useLocalUp;
    // Use this for initialization
	void Start () {
        // GravityBody uses rb to apply each attracting body only once.
        rb = transform.rigidbody;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
