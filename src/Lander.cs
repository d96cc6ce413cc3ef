using UnityEngine;

/// <summary>
/// The player's lander. The up arrow runs the main thruster while held, left and right turn it about
/// the axis the camera looks along, and space launches the missile in rocketCollider.
/// </summary>
public class Lander : MonoBehaviour {
	public static Lander _instance;
	public static Lander Instance {
		get {
			return _instance;
		}
	}

	public int CitiesRemaining = 0;
	public float money = 0f;
	public float moneyPerFood = 1f;
	public float moneyPerPopulationIncrease = 10f;
	public float moneyPerPopDeath = 10f;
	public float curFood = 0f;
	public float maxFood = 100f;
	public float curFuel = 100f;
	public float maxFuel = 100f;
	public float curRocketFuel = 50f;
	public float fuelPerSecond = 10f;
	public float turnSpeed = 90f;
	public bool isDetonating = false;

	public ICBMCollider rocketCollider;
	public AudioSource loaderSound;
	public Thruster mainThruster;
	public TrackingCamera trackingCamera;
	private Vector3 startPosition;
	private Quaternion startRotation;

	/// <summary>
	/// Instance is set in Awake, so other scripts can use it in their Start and OnDestroy.
	/// </summary>
	public void Awake() {
		_instance = this;
	}

	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	private Thruster rocketThruster {
		get {
			return rocketCollider.GetComponentInChildren<Thruster>();
		}
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown("up"))
			mainThruster.startThruster();
		if(Input.GetKeyUp("up"))
			mainThruster.stopThruster();

		float turn = 0f;
		if(Input.GetKey("left"))
			turn += turnSpeed * Time.deltaTime;
		if(Input.GetKey("right"))
			turn -= turnSpeed * Time.deltaTime;
		transform.rotation = Quaternion.AngleAxis(turn, Vector3.forward) * transform.rotation;

		// While not in use the missile rides with the lander, hidden.
		if(!isDetonating){
			rocketCollider.transform.position = transform.position;
			rocketCollider.transform.rotation = transform.rotation;
		}

		if(Input.GetKeyDown("space"))
			launchMissile();
	}

	/// <summary>
	/// Only when the missile isn't in use and rocket fuel is left. It starts from the lander, pointing
	/// where the lander points, and the camera follows it.
	/// </summary>
	public void launchMissile(){
		if(isDetonating || curRocketFuel <= 0.0f)
			return;

		isDetonating = true;
		mainThruster.stopThruster();
		rocketCollider.rigidbody.isKinematic = false;
		rocketCollider.collider.enabled = true;
		rocketCollider.enableMissile();
		rocketThruster.startThruster();
		trackingCamera.currentTarget = rocketCollider.gameObject;
	}

	/// <summary>
	/// Called by ICBMCollider when its view time is over. The missile goes back with the lander, at
	/// rest, so the rocket fuel left can launch it again.
	/// </summary>
	public void stopUsingMissile(){
		isDetonating = false;
		trackingCamera.currentTarget = gameObject;
		rocketCollider.rigidbody.isKinematic = true;
		rocketCollider.rigidbody.velocity = Vector3.zero;
		rocketCollider.collider.enabled = false;
	}

	public void resetLander(){
		mainThruster.stopThruster();
		rocketThruster.stopThruster();
		isDetonating = false;
		transform.position = startPosition;
		transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
	}

	// While the lander touches a pad, the pad loads, buys from or refuels it.
	public void OnCollisionBroadcastEnter(Collision collision){
		setLanded(collision, true);
	}
	public void OnCollisionBroadcastExit(Collision collision){
		setLanded(collision, false);
	}
	void setLanded(Collision collision, bool landed){
		LandingPlatform pad = collision.gameObject.GetComponent<LandingPlatform>();
		if(pad != null){
			pad.isLoading = landed;
			pad.hasLander = landed;
		}
	}
}
