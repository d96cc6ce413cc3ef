/*
 * Runs one landing platform whose behaviour depends on platformType. A FACTORY grows its own food
 * stock up to a cap and moves it into the lander. A CITY moves food from the lander into a
 * CityHandler and pays money for it, and HOME refuels the lander. Transfers run only while
 * isLoading is true, which this class reads but never sets. Start builds a status HUD and a
 * minimap label that follow the platform, and OnDestroy removes the label.
 */
using UnityEngine;

public class LandingPlatform : MonoBehaviour {
    public GameObject uiInfoPrefab;
    /// <summary>
    /// Update has no branch for FUEL, so a FUEL platform transfers nothing.
    /// </summary>
    public enum platformTypeEnum {FACTORY,CITY, HOME,FUEL};
    public float curFood = 200.0f;
    /// <summary>
    /// The factory produces 100 food per second up to 2000; both food transfers move 150 per
    /// second.
    /// </summary>
    float maxFood = 2000.0f;
    float foodPerSecond = 100.0f;
    float foodLoadedPerSecond = 150.0f;

    public float curSoundTick = 0.0f;
    /// <summary>
    /// Seconds between loader sounds.
    /// </summary>
    float soundTick = 0.5f;
    public platformTypeEnum platformType = platformTypeEnum.FACTORY;

    public UISlider slider;
    public GameObject statusUIElement;

	// Use this for initialization

    private Camera minimapCamera;
    public GameObject labelPrefab;
	private GameObject minimapLabel;
    void Start()
    {
        // Puts the platform on the surface layer, which GravityBody checks to set isGrounded on
        // contact.
        this.gameObject.layer = (int)Layers.PLANET_LEVEL_SURFACE;
        if (uiInfoPrefab != null)
        {  
            // slider is taken from the HUD only when uiInfoPrefab is set; makeUIHudElement returns
            // null when no UI camera draws the prefab's layer.
            statusUIElement = makeUIHudElement(uiInfoPrefab);
            slider = statusUIElement.GetComponentInChildren<UISlider>();
        }
        // Only tickLander uses targetLander; unloading and fuelling go through Lander.Instance
        // directly.
        targetLander  = Lander.Instance;
        minimapCamera = GameObject.Find("MinimapCamera").GetComponent<Camera>();

		minimapLabel = Instantiate(labelPrefab) as GameObject;
		MinimapHud minMapHud = minimapLabel.GetComponent<MinimapHud>();
		if (minMapHud != null) {
			minMapHud.target = this.transform;
		}
		UILabel label = minimapLabel.GetComponentInChildren<UILabel>();
		// The minimap label shows the enum name, such as FACTORY.
		label.text = platformType.ToString();
    }

    public void tickSound(float deltaTime)
    {
        curSoundTick += deltaTime;
        // Strictly greater: with 0.2 s frames the sound plays on the third call (0.6 > 0.5), then
        // the counter restarts at zero and the extra 0.1 is dropped.
        if(curSoundTick > soundTick)
        {  //make sound
            Lander.Instance.loaderSound.Play();
            curSoundTick = 0.0f;
            Debug.Log("Ticking " + this.gameObject.name);
        }
    }

 public GameObject makeUIHudElement(GameObject prefab)
		{
		    // The HUD is parented under the camera that renders the prefab's layer and reset to
		    // its local origin, identity rotation and unit scale.
		    UICamera cam = UICamera.FindCameraForLayer(prefab.layer);
		    
		    if (cam != null)
		    {
		        GameObject drawingCamera = cam.gameObject;
				UIAnchor anchor = drawingCamera.GetComponent<UIAnchor>();
				if ( anchor != null ) {
					drawingCamera = anchor.gameObject;
				}
		        GameObject ui = Instantiate(prefab) as GameObject;
		        Transform t = ui.transform;

		        t.parent = drawingCamera.transform;
		        t.localPosition = Vector3.zero;
		        t.localRotation = Quaternion.identity;
		        t.localScale = Vector3.one;
				
				UnitHUD unitHud = ui.GetComponent<UnitHUD>();
				if ( unitHud != null )  {
					unitHud.target = this.transform;
				}

		        return ui;
		    }
		    else
		    {
		        Debug.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
		        return null;
		    }
		}
    
    public void unloadLander(float deltaTime)
    {
        if(isLoading)
        {
            CityHandler city = this.GetComponent<CityHandler>();
            // At 60 fps one frame moves 2.5 food; once the lander holds 2.5 or less, unloading
            // stops and that remainder stays aboard.
            float foodToUnload = foodLoadedPerSecond * deltaTime;
            if(Lander.Instance.curFood > foodToUnload)
            {
                // The lander is debited and paid only when addFood returns true, so a refusal
                // leaves both sides unchanged.
                if(city.addFood(foodToUnload))
                {
                    Lander.Instance.money += foodToUnload * Lander.Instance.moneyPerFood;
                    Lander.Instance.curFood = Lander.Instance.curFood - foodToUnload;
                    tickSound(Time.deltaTime);
                }
                
            }
            else
            {
                //finished
            }
                                       
        }
    }
    
    public void fuelLander(float deltaTime)
    {
        float fuelPerSecond = 100.0f;
        
        if(isLoading)
        {
            // Fuel is added first and clamped after: with maxFuel 100 and curFuel 99, a frame
            // adding 1.67 gives 100.67, which is cut to 100, and no sound plays.
            float fuelToGive = fuelPerSecond * deltaTime;
            Lander.Instance.curFuel += fuelToGive;
            if(Lander.Instance.curFuel > Lander.Instance.maxFuel)
            { //done loading
                Lander.Instance.curFuel = Lander.Instance.maxFuel;
                //finished
            }
            else
            {
                tickSound(Time.deltaTime);
            }
          
        }
    }
    
    public void tickLander(float deltaTime)
    {
        if(isLoading)
        {
            float foodToGive = foodLoadedPerSecond * deltaTime;
            // The factory gives at most what it holds this frame.
            if(curFood < foodToGive)
            {
                foodToGive = curFood;
                curFood = 0.0f;
            }
            else
            {
                curFood -= foodToGive;
            }
            // Only the space left is added and the excess returns to the factory: a lander at 1999
            // of 2000 offered 2.5 takes 1, and 1.5 goes back to curFood.
            if((targetLander.curFood + foodToGive) > targetLander.maxFood)
            {  //done loading
                float foodToMax = (targetLander.maxFood - targetLander.curFood);
                targetLander.curFood += foodToMax;
                foodToGive -= foodToMax;
                curFood += foodToGive;
                //finished
            }
            else
            {
                targetLander.curFood += foodToGive;
                tickSound(Time.deltaTime);
            }      
        }
    }
    
    // Update is called once per frame
    void Update() {
        // Production is capped before the transfer, so tickLander sees at most maxFood.
        if(platformType == platformTypeEnum.FACTORY)
        {
            curFood = curFood + (foodPerSecond * Time.deltaTime);
            if(curFood > maxFood)
            {
                curFood = maxFood;
            }
            
            if(curFood > 0.0f)
            {
                slider.sliderValue = curFood / maxFood;
            } 
            else
            {
                slider.sliderValue = 0.0f;
            }
            
            if(isLoading)
            {
                tickLander(Time.deltaTime);
            }
        }
        else if(platformType == platformTypeEnum.CITY)
        {
            if(isLoading)
            { //unload
               unloadLander(Time.deltaTime);
            }
        }
         else if(platformType == platformTypeEnum.HOME)
        {
            if(isLoading)
            { //fuel
               fuelLander(Time.deltaTime);
            }
        }
    }
    
    void OnDestroy()
    {
           // The label was instantiated without a parent, so it does not go away with the platform
           // and is destroyed here.
           DestroyObject(minimapLabel);
    }

    /// <summary>
    /// Every transfer method checks this again, even though Update already has.
    /// </summary>
    public bool isLoading = false;
    public Lander targetLander = null;

    public bool hasLander;

}
