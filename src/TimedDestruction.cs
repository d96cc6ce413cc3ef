/*
 * Counts down while isRunning, spawns explosionPrefab once when the countdown passes zero, then
 * destroys its object, leaving remainsPrefab if one is set.
 */
using UnityEngine;
public class TimedDestruction : MonoBehaviour {
    float deleteDelay = 0.2f;
    public bool isRunning;
    public float countDown;
    public GameObject explosionPrefab;
    public GameObject remainsPrefab;
    public GameObject part;
    bool hasExploded;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if(isRunning)
        {
            countDown -= Time.deltaTime;
            if(countDown < 0.0f)
            {
                if(!hasExploded)
                {
                    hasExploded = true;
                    part = Instantiate(explosionPrefab, transform.position, transform.rotation) as GameObject;
                }   
                // Destruction waits until countdown is below -deleteDelay, so the object outlives
                // the explosion spawn by about 0.2 s.
                if(countDown < -deleteDelay)
                { //destroy the minecraft prefab
                    if(remainsPrefab != null)
                    {
                        Instantiate(remainsPrefab,transform.position, transform.rotation);
                    }
                    Destroy(this.gameObject);
                    
                }               
            }
        }
	}
}
