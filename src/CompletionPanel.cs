/*
 * Fills a level-completion panel with the elapsed time, budget and amount spent, and keeps a car
 * camera rendering into a RenderTexture. UpdateScoring reads the LevelScoring component on the
 * object named LevelSuccess, and is called after the panel is switched on. While the game is not
 * paused, Update watches the car being viewed. When no car is chosen yet, or the viewed car's
 * CarHasHitGoal flag is set, it switches to the last child of CarContainer and points that car's
 * first child camera at rendTex. ToggleText shows or hides the text block and the level name
 * together.
 */
using UnityEngine;

public class CompletionPanel : MonoBehaviour
{
	LevelScoring levScoring;

	public TextMesh levelName;
	public TextMesh completionTime;
	public TextMesh budget;
	public TextMesh spent;

	void Awake(){
		pauseScript = GameObject.Find("PauseController").GetComponent<PauseController>();
	}

	public void UpdateScoring(){

		levScoring = GameObject.Find("LevelSuccess").GetComponent<LevelScoring>();

		// Time since the scene loaded is split into whole minutes and seconds, e.g. 125.7 s gives
		// 2 and 5, shown as 02:05.
		int mins = Mathf.FloorToInt(Time.timeSinceLevelLoad / 60);
		int secs = Mathf.FloorToInt(Time.timeSinceLevelLoad % 60);

		completionTime.text = mins.ToString("00") + ":" + secs.ToString("00");

		budget.text = "$"+levScoring.budget.ToString();
		spent.text = "$"+levScoring.spent.ToString();
	}

	GameObject currentCarView;
	public Material carViewMat;
	public RenderTexture rendTex;

	public GameObject textContainer;

	PauseController pauseScript;

    void Update()
    {
        if(!pauseScript.isPaused){
        	bool viewCarHasHit = false;
        	if(currentCarView != null){
        		viewCarHasHit = currentCarView.GetComponent<CarHasHitGoal>().hasHitGoal;
        	}

	        if(viewCarHasHit){
	        	print ("current car is null or has hit goal");
	        	GameObject carParent = GameObject.Find("CarContainer");
	        	currentCarView.transform.GetChild(0).GetComponent<Camera>().enabled = false;
	        	currentCarView = carParent.transform.GetChild(carParent.transform.childCount - 1).gameObject;
	        	currentCarView.transform.GetChild(0).GetComponent<Camera>().targetTexture = rendTex;
	        	currentCarView.transform.GetChild(0).GetComponent<Camera>().enabled = true;

		        
	        }

	        if(currentCarView == null || viewCarHasHit){ //no cars exist, or old one has hit goal, so regenerate
	        	print ("current car is null or has hit goal");
	        	GameObject carParent = GameObject.Find("CarContainer");
	        	currentCarView = carParent.transform.GetChild(carParent.transform.childCount - 1).gameObject;
	        	currentCarView.transform.GetChild(0).GetComponent<Camera>().targetTexture = rendTex;
	        	currentCarView.transform.GetChild(0).GetComponent<Camera>().enabled = true;

	        }	
        }
        
    }

    public void ToggleText(bool isOn){
    	if(isOn){
    		textContainer.SetActive(true);
    		
    		levelName.gameObject.SetActive(true);
    	}

    	if(!isOn){
    		textContainer.SetActive(false);

    		levelName.gameObject.SetActive(false);
    	}
    }
}
