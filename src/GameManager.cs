/*
 * Singleton that runs the title, play and end states. Start hides ObjectsToToggle. The first space
 * press shows them and hides the backdrop, controls and intro labels. endGame hides them again,
 * shows the victory label and smoke, and after a 4 second delay lets space reload the level.
 */
using UnityEngine;


public class GameManager : MonoBehaviour {
	public static GameManager _instance;
    public static GameManager Instance {
        get {
            return _instance;
        }
    }
	public GameObject introUI;
	public GameObject victoryLabel;
	public GameObject backdrop;
	public GameObject houseSmoke;
	public GameObject introLabel;
	public UILabel controlsLabel;
	private float initialDelay;

	public GameObject[] ObjectsToToggle;
	public bool gameOver = false;
	public bool InGame = false;

    public void Awake() {
        _instance=this;

	}


	void Start () {
		disableObjects();
	}
	
	public void enableObjects(){
		
		for(int i=0; i<ObjectsToToggle.Length; i++){
			if(ObjectsToToggle[i]!=null)
				NGUITools.SetActive(ObjectsToToggle[i],true);
		}
	}
	public void disableObjects(){
		for(int i=0; i<ObjectsToToggle.Length; i++){
			if(ObjectsToToggle[i]!=null)
				NGUITools.SetActive(ObjectsToToggle[i],false);
		}
	}
	public void endGame(){
		Lander.Instance.resetLander();
		gameOver=true;
		disableObjects();
		NGUITools.SetActive(houseSmoke,true);
		NGUITools.SetActive(victoryLabel,true);
		initialDelay=4.0f;
	}
	void Update () {

		// initialDelay starts at 0, so space works at once on the title screen; only endGame sets
		// a wait.
		initialDelay -= Time.deltaTime;

		if(initialDelay < 0 && Input.GetKeyDown("space")){
			if(gameOver){
			Application.LoadLevel(Application.loadedLevel);
			}else if(!InGame){
				InGame = true;
				enableObjects();

				NGUITools.SetActive(backdrop,false);
				NGUITools.SetActive(controlsLabel.gameObject, false);
				NGUITools.SetActive(introLabel,false);
			}





		}
	}
}
