/*
 * Simulates one city's population and food and shows them on NGUI widgets. Start creates a hidden
 * minimap label and a status HUD under the UI camera, and counts the city in
 * Lander.Instance.CitiesRemaining. OnDestroy uncounts it and ends the game through GameManager
 * when none remain. Each Update drains food by population, grows or shrinks population depending
 * on whether food is left, and moves Lander money by that change.
 */
using UnityEngine;

public class CityHandler : MonoBehaviour {

	private Vector3 offset = new Vector3(0, 5,0);


	private bool isDestroying = false;
	public GameObject myLabel;
	public GameObject labelPrefab;
	public Camera minimapCamera;
	private UILabel populationLabel;
	public GameObject statusPrefab;
	public GameObject statusUIElement;
	private float curPop = 10.0f;
	private float curGrowthRate = .01f;
	private float curFood = 1000f;
	private float incomePerPop = 1.0f;
	private float foodPerPop = .05f;
	public bool isWorried = false;
	public float worryThreshold = .1f;
	private float maxFood = 2000;
	private UISlider foodBar;


	public GameObject[] objectsToDestroy;

	//What objects to instantiate when destroyed
	public GameObject explosionPrefab;
	public GameObject remainsPrefab;

	//Destruction variables
	private float destroyTimer = 0f;
	private int curIndex = 0;


	/// <summary>
	/// Gives each listed object's TimedDestruction the prefabs and a random 0.5 to 1.5 second
	/// countdown, so they go off staggered. An entry without one stops the loop, leaving it and
	/// later entries unstarted.
	/// </summary>
	public void destroyCity(){
		for(int i=0; i < objectsToDestroy.Length; i++){
			float staggerTime = Random.RandomRange(.5f, 1.5f);
	
			TimedDestruction td = objectsToDestroy[i].GetComponent<TimedDestruction>();

			if(td == null){
				Debug.Log("objectsT " + objectsToDestroy[i].gameObject + " needsw a td object");
				return;
			}
			td.explosionPrefab = explosionPrefab;
			td.remainsPrefab = remainsPrefab;
			td.countDown = staggerTime;
			td.isRunning=true;
		}

	}

	/// <summary>
	/// Clamps at zero, so killing 30 from 10 leaves 0.
	/// </summary>
	public void killPopulation(float amount){
		curPop -= amount;
		if(curPop < 0)
			curPop = 0;

		Debug.Log("CurPop is now " + curPop);

	}

	public float getPopulation(){
		return curPop;
	}

	/// <summary>
	/// Food that would take the store past maxFood is refused and not stored. For example, 1900 +
	/// 300 keeps 1900 and returns false.
	/// </summary>
	public bool addFood(float amt){
		// Uses >, so filling exactly to the cap is allowed: 1900 + 100 stores 2000.
		if(curFood + amt > maxFood){
			return false;
		}

		curFood += amt;
		return true;
	}
	// Use this for initialization
	void Start () {
		minimapCamera = GameObject.Find("MinimapCamera").GetComponent<Camera>();

		myLabel = (GameObject)Instantiate(labelPrefab);
		

		MinimapHud mh = myLabel.GetComponent<MinimapHud>();
		if(mh != null){
			mh.target = this.transform;
		}


		NGUITools.SetActive(myLabel,false);

		statusUIElement = makeUIHudElement(statusPrefab);
		foodBar = statusUIElement.GetComponentInChildren<UISlider>();


		Lander.Instance.CitiesRemaining += 1;

		Transform t = statusUIElement.transform.FindChild("PopulationLabel");
		populationLabel = t.GetComponent<UILabel>();
	}

	public void updateLabel(){
		NGUITools.SetActive(myLabel,true);
	}
	public void processCity(){
	}


	// Update is called once per frame
	void Update () {
		
		if(isDestroying)
			return;




		// Read before this frame's drain. With no population the fraction stays 0, showing an
		// empty bar and the worried label. Example: 150 of 2000 gives 0.075, below the 0.1
		// threshold.
		float foodPct=0;
		if(curPop!=0)
			foodPct = curFood / maxFood;
		foodBar.sliderValue = foodPct;

		if(foodPct < worryThreshold){
			if(!isWorried){
				isWorried = true;
				NGUITools.SetActive(myLabel,true);
			}

		}else{
			if(isWorried){
				isWorried = false;
				NGUITools.SetActive(myLabel,false);
			}

		}


		float drainThisFrame = foodPerPop * curPop * Time.deltaTime;

		curFood -= drainThisFrame;
		float popIncThisFrame;
		// With food left, population grows 1% of itself per second. Once food hits 0 it shrinks at
		// that rate, and food is clamped to 0. For example, 10 population changes by about 0.1 per
		// second either way.
		if(curFood <= 0){
			popIncThisFrame =   -curPop * curGrowthRate * Time.deltaTime;
			curFood=0;
		}
		else
			popIncThisFrame =   curPop * curGrowthRate * Time.deltaTime;
		
		if(popIncThisFrame > 0){
			Lander.Instance.money += popIncThisFrame * Lander.Instance.moneyPerPopulationIncrease;
		}else{
			Lander.Instance.money += popIncThisFrame * Lander.Instance.moneyPerPopDeath;
		}

		curPop +=  popIncThisFrame;

		populationLabel.text="POPULATION: " + (int) curPop + "M";
	}


	/// <summary>
	/// Parents the instance under the layer's NGUI camera, or its UIAnchor if it has one, resets
	/// the local transform and aims any UnitHUD at this city. Returns null with a warning when no
	/// camera serves the layer.
	/// </summary>
	public GameObject makeUIHudElement(GameObject prefab){
		UICamera cam = UICamera.FindCameraForLayer(prefab.layer);
		if (cam != null)
		{
			GameObject parentElement = cam.gameObject;
			// If an anchor is found instead, we should use it as the parent instead of the camera
			UIAnchor anc = parentElement.GetComponent<UIAnchor>();
			if (anc != null)
				parentElement = anc.gameObject;
			GameObject o = (GameObject)Instantiate(prefab);
			
			Transform t = o.transform;
			t.parent = parentElement.transform;
			
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			
			UnitHUD unitHud = o.GetComponent<UnitHUD>();
			if(unitHud!=null)
				unitHud.target = this.transform;
			
			return o;
		}
		Debug.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
		return null;
	}


	void OnDestroy(){

		Lander.Instance.CitiesRemaining -= 1;
		if(Lander.Instance.CitiesRemaining == 0){
			GameManager.Instance.endGame();
		}
	}



}
