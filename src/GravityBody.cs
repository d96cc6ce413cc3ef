/*
 * Applies custom gravity to its own rigidbody. Start turns off the built-in gravity. Then, each
 * physics step while not grounded, it finds each GravityAttractor within gravityRange and pulls
 * toward or pushes from it, and eases its up axis toward that pull when rotation is frozen.
 * Grounded state is set and cleared by the broadcast collision callbacks against the
 * planet-surface layer, and it switches drag between 0.2 in flight and 1.0 on the ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class GravityBody : MonoBehaviour {
    public List<GravityAttractor> attractors;
    public bool isGrounded;
    public float gravityRange = 1000.0f;

    public void Start()
    {   //Turn off rigidbody gravity, we'll do it
        this.rigidbody.WakeUp();
        this.rigidbody.useGravity = false;
        // calculateForces does not use this list; attractors are found by the overlap search each
        // step instead.
        attractors = new List<GravityAttractor>();
    }

    public void OnCollisionBroadcastEnter(Collision collision)
    {
        if(collision.gameObject.layer == (int)Layers.PLANET_LEVEL_SURFACE)
        {
             isGrounded = true;  
        }

    }
    public void OnCollisionBroadcastExit(Collision collision)
    {
         if(collision.gameObject.layer == (int)Layers.PLANET_LEVEL_SURFACE)
        {
            isGrounded = false;
        }
    }

    public void FixedUpdate()
    {
        if(!isGrounded)
        {
            transform.rigidbody.drag = 0.2f;
            calculateForces();
        }
        else
        {
            transform.rigidbody.drag = 1.0f;
        }
    }

	public void calculateForces( )
	{
        Collider[] colliders = Physics.OverlapSphere(this.transform.position, gravityRange);

        // Several colliders can belong to one attractor, so each attractor rigidbody is applied at
        // most once per step; two colliders on one planet still give a single pull, not double.
        List<Rigidbody> checkedBodies = new List<Rigidbody>();

		foreach(Collider coll in colliders)
		{
            GravityAttractor currentAttractor = coll.GetComponent<GravityAttractor>();
            if(currentAttractor != null)
            {
                if(!checkedBodies.Contains(currentAttractor.rb))
                {
                    checkedBodies.Add(currentAttractor.rb);
                     attract(this, currentAttractor);                  
                }
               
            }
		}
	}
	
	
	public void attract(GravityBody body, GravityAttractor attractor )
	{
		Vector3 gravityUp ;
        if(attractor.useLocalUp)
        {
            gravityUp = attractor.transform.up * -10.0f;
        }
        else
        {
            // Without local up, the vector points from this body to the attractor, so its length
            // is the distance between them.
            gravityUp = attractor.transform.position - body.transform.position;  
        }
         
        if(attractor.isRepulsor)
        { //multiply by -1
            gravityUp *= -1.0f;
        }

        // Dividing by the squared length leaves a magnitude of mass over distance: an attractor of
        // mass 100 that is 10 units away gives a force of 10. With useLocalUp the vector always
        // has length 10, so the force is mass/10 whatever the distance.
        Vector3 push = gravityUp/gravityUp.sqrMagnitude * attractor.rigidbody.mass;
         transform.rigidbody.AddForce(push);

        if(transform.rigidbody.freezeRotation)
        {
            Vector3 localUp = transform.up;
            // FromToRotation gives the world-space turn from the current up to gravityUp; applying
            // it before the current rotation and slerping by 0.1 moves a tenth of the way each
            // physics step.
            Quaternion targetRotation = Quaternion.FromToRotation(localUp, gravityUp);
		    targetRotation *= transform.rotation;
			transform.rotation = Quaternion.Slerp(transform.rotation,  targetRotation, 10f * 0.01f);
        }
	}
}
