/*
 * Missile that arms once it stops touching lp and detonates on its next collision with anything
 * else. Detonate spawns an explosion and destroys cities and pine objects within 25 units. Update
 * then slides the hidden missile 20 units back along z for 8 seconds before telling Lander the
 * missile is done.
 */
using UnityEngine;

public class ICBMCollider : MonoBehaviour {
	public bool isActive;

	public GameObject smokePrefab;
	private float nukeRange = 25f;
	private float killNumber = 100f;
	private float maxDistance = 25f;
	private float viewTime = 8f;
	private float curDetTime = 0f;
	private Vector3 destPos;
	public GameObject lp;

	public GameObject explosionPrefab;
	
	public bool isArmed = false;
	public bool detonating = false;
	public Renderer[] visibles;



	public void disableMissile(){
		this.renderer.enabled = false;
	}
	public void enableMissile(){
		this.renderer.enabled = true;
	}

	public void Start(){
		disableMissile();
	}

	public void Detonate(){
		disableMissile();

		destPos = gameObject.transform.position;
		destPos.z-= 20;

		Instantiate(explosionPrefab, transform.position, transform.rotation);

		Collider[] hitColliders = Physics.OverlapSphere(gameObject.transform.position, nukeRange);

		curDetTime = viewTime;
		detonating = true;

		// A city collider only triggers destroyCity. Any other collider is checked by name, and
		// one containing "pine" is replaced by smoke.
		foreach (var collider in hitColliders) {
			CityHandler c = collider.GetComponent<CityHandler>();
			if(c != null){
				Debug.Log("DEstorying " +c.gameObject.name);
				c.destroyCity();
				continue;
			}else{
				if(collider.gameObject.name.ToLower().Contains("pine")){
					Instantiate(smokePrefab, collider.gameObject.transform.position, Quaternion.identity);
					Destroy(collider.gameObject);
				}
			}
			
		}

		isActive = false;
	}
	
	public void OnCollisionEnter(Collision collision){



		if(collision.gameObject == lp){
			return;
		}

		if(detonating){
			return;
		}



		if(isActive){

			Detonate();
		}
		
	}
	public void OnCollisionExit(Collision collision){
		//We cant detinate as kaspule is launched

		if(collision.gameObject == lp){
			isActive=true;
		}	
		
		if(detonating){
			return;
		}
		
	}

	public void Update(){
		if(!detonating)
			return;

		if(curDetTime > 0){
			curDetTime -= Time.deltaTime;
			// The factor is elapsed seconds over 2, applied to the current position, so the motion
			// speeds up and reaches destPos by 2 seconds. At 1 second, each frame covers half the
			// remaining distance.
			float thisTime = viewTime - curDetTime;
			float percent = thisTime/2;
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, destPos, percent);

			if(curDetTime < 0){
				detonating = false;
				Lander.Instance.stopUsingMissile();
			}
		}
	}
}
