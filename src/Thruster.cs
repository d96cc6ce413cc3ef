/*
 * Fires one lander thruster. While it is active, each physics step burns fuel from the Lander
 * singleton and pushes the lander along its own local forward axis; a rocket thruster draws on a
 * separate rocket fuel pool. startThruster refuses to start with no fuel or during detonation, and
 * the physics step stops the thruster when a step's fuel is short. After stopping, the tracked
 * sound volume decays until playback stops.
 */
using UnityEngine;

public class Thruster : MonoBehaviour {
    public float angularForce;
    public Rigidbody lander;
    public float thrusterForce;
    private float audioVolume;
    private bool isActive;
    public bool isRocket;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Integer division: 0 to 19 particles give intensity 0, and 40 give 2.
        transform.Find("ThrusterLight").light.intensity = particleEmitter.particleCount/20;
	}

    void FixedUpdate()
    {
        
        if(isActive)
        {  
            if(isRocket)
            {
                if(Lander.Instance.rocketCollider.detonating)
                {
                    stopThruster();
                    return;
                } 
                // Fuel is deducted only if a whole step's worth remains; otherwise the pool is set
                // to zero and no force is applied.
                float usedFuel = Lander.Instance.fuelPerSecond * Time.fixedDeltaTime;
                if(Lander.Instance.curRocketFuel < usedFuel)
                {
                    stopThruster();
                    Lander.Instance.curRocketFuel = 0.0f;
                    return;
                }
                else
                {
                    Lander.Instance.curRocketFuel -= usedFuel;
                }          
            }
            else
            {
                // Unlike the rocket branch, detonation here only skips the step and leaves the
                // thruster active.
                if(Lander.Instance.isDetonating)
                {
                    return;
                }            
                float usedFuel = Lander.Instance.fuelPerSecond * Time.fixedDeltaTime;
                if(Lander.Instance.curFuel < usedFuel)
                {
                    stopThruster();
                    Lander.Instance.curFuel = 0.0f;
                    return;
                }
                else
                {
                    Lander.Instance.curFuel -= usedFuel;
                }                
            }
            // AddRelativeForce reads this vector in the lander rigidbody's local space.
            Vector3 push = Vector3.forward * thrusterForce;
            lander.AddRelativeForce(push);
        }
        else
        {
            // audioVolume starts at 0.5 and drops 0.1 per step, so after five steps it is at or
            // below 0.01 and the audio stops; audio.volume itself is never lowered.
            if(audioVolume != 0.0f)
            {
                audioVolume -= 0.1f;
                if(audioVolume <= 0.01f)
                {
                    audioVolume = 0.0f;
                    audio.Stop();
                }
            }

        }

    }
    
    public void startThruster()
    {
        if(isRocket)
        {
            if(Lander.Instance.curRocketFuel <= 0.0f || Lander.Instance.rocketCollider.detonating)
            {
                return;
            }
        }
        else if(Lander.Instance.curFuel <= 0.0f  || Lander.Instance.isDetonating)      
        {
            return;
        }

        audioVolume = 0.5f;
        audio.volume = 0.5f;
        audio.loop = true;
        audio.Play();
        particleEmitter.emit = true;
        isActive = true;
    }
    
    public void stopThruster()
    {
        isActive = false;
        particleEmitter.emit = false;
    }
}
