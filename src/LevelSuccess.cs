/*
 * Decides when a level is won, shows the completion panels, fades the screen and records progress.
 * Each direct child is a SuccessZone, and the level counts as won in any frame where every zone
 * reports ScoreIsWin. Once won, the zones' score decay stops and profit is computed once as budget
 * minus spent from LevelScoring. The completion panel, an optional SurvCompletionPanel and the
 * next button then appear. Clicking next fades in the Fade sprite, after which CompleteLevel
 * records the result and loads build index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSuccess : MonoBehaviour
{

	public bool LevelScoringIsComplete{
		get { return levelScoringIsComplete; }
	}

	List<SuccessZone> sucZones = new List<SuccessZone>();
	bool loadingNextScene;
	SpriteRenderer fadeSp;
	public float fadeDelta;

	bool levelScoringIsComplete = false;
	/// <summary>
	/// These are static so progress survives scene loads. They are keyed by scene name and read by
	/// the level map, the buttons and the money display.
	/// </summary>
	public static Dictionary<string, bool> levelsCompleted = new Dictionary<string, bool>();
	public static Dictionary<string, int> levelScores = new Dictionary<string, int>();
	int profit;

	public AudioClip outroClip;
	bool outroHasPlayed = false;

    // Start is called before the first frame update
    void Start()
    {
        foreach(Transform child in transform){
        	sucZones.Add(child.GetComponent<SuccessZone>());
        }

        // The fade starts fully opaque. While the level is not won, it loses fadeDelta alpha per
        // second until clear.
        fadeSp = GameObject.Find("Fade").GetComponent<SpriteRenderer>();
        Color spColor = fadeSp.color;
        spColor.a = 1;
        fadeSp.color = spColor;

        nextButton = GameObject.Find("NextButton");
        nextButton.SetActive(false);

        completionPanel = GameObject.Find("CompletionPanel");
        completionPanel.SetActive(false);

        pauseScript = GameObject.Find("PauseController").GetComponent<PauseController>();
    }


    GameObject nextButton;
    GameObject completionPanel;
    GameObject survCompletionPanel;

    void CompleteLevel(){
    	string curSceneName = SceneManager.GetActiveScene().name;
    	if(!levelsCompleted.ContainsKey(curSceneName)){
    		levelsCompleted.Add(curSceneName, true);
    		// A first completion is added and both dictionaries are saved at once. A repeat
    		// completion only raises the in-memory score, and only when the new profit is higher.
    		levelScores.Add(curSceneName, profit);
    		ES3.Save<Dictionary<string,bool>>("levelsCompleted", levelsCompleted);
    		ES3.Save<Dictionary<string,int>>("levelScores", levelScores);

    	}else{
    		if(levelScores[curSceneName] < profit){
    			levelScores[curSceneName] = profit;
    		}
    	}

    	loadingNextScene = true;
    	SceneManager.LoadScene(1);
    }

    PauseController pauseScript;

    // Update is called once per frame
    void Update()
    {
        
        // SurvCompletionPanel is searched for each frame until found, then hidden and given the
        // main panel's level name. Find only sees active objects, so the panel must be caught
        // before it is disabled.
        if(survCompletionPanel == null && GameObject.Find("SurvCompletionPanel") != null){
            survCompletionPanel = GameObject.Find("SurvCompletionPanel");
            survCompletionPanel.SetActive(false);
            survCompletionPanel.GetComponent<CompletionPanel>().levelName.text = completionPanel.GetComponent<CompletionPanel>().levelName.text;
        }


    	bool winnable = true;
    	// An empty zone list leaves winnable true, so a level with no SuccessZone children counts
    	// as won at once.
    	foreach(SuccessZone sz in sucZones){
    		if(!sz.ScoreIsWin){
    			winnable = false;
    		}
    	}

    	if(winnable){

    		foreach (SuccessZone sz in sucZones){
    			sz.scoreDecreasePerTick = 0;
    		}

    		if(!levelScoringIsComplete){
    			levelScoringIsComplete = true;

    				string curLevelSceneName = SceneManager.GetActiveScene().name;

					int budget = GetComponent<LevelScoring>().budget;
					int spent = GetComponent<LevelScoring>().spent;
					profit = budget - spent;

					/*
					lev success script is initialized at smae time as levelstats

					when levelsuccess script is loaded, we can safely ignore initializing level stats because the level
					can't even be won yet.

					however, levelstats must be initialized by the time we win the level (but not necessarily completely done yet),
					thus why we need to get its variables after we know we've won

					*/

    		}

            // The activeSelf checks make each panel open and score only once; while the game is
            // paused they wait.
            if(!pauseScript.isPaused && !completionPanel.activeSelf){
                completionPanel.SetActive(true);
                completionPanel.GetComponent<CompletionPanel>().UpdateScoring();
            }


            if(survCompletionPanel != null && !pauseScript.isPaused && !survCompletionPanel.activeSelf){
                survCompletionPanel.SetActive(true);
                survCompletionPanel.GetComponent<CompletionPanel>().UpdateScoring();
            }

            GameObject audioManager = GameObject.Find("Sebae");
            AudioSource source = audioManager.GetComponent<AudioSource>();

    		if(!nextButton.activeSelf){
    			nextButton.SetActive(true);
    		}

    		bool nextButtonclicked = nextButton.GetComponent<NextLevelButton>().isClicked;
    		if(!loadingNextScene && nextButtonclicked){
    			Color spColor = fadeSp.color;
		    	spColor.a += fadeDelta * Time.deltaTime;
				spColor.a = Mathf.Clamp(spColor.a, 0, 1);

	        	fadeSp.color = spColor;

	        	// With fadeDelta 2, alpha climbs by about 0.033 per frame at 60 fps, so
	        	// CompleteLevel runs after roughly half a second. Returning skips the rest of
	        	// Update on that frame.
	        	if(fadeSp.color.a >= .95f){
	        		CompleteLevel();
	        		return;
	        	}
    		}
    	}else{

    		if(fadeSp.color.a > 0){
	    		Color spColor = fadeSp.color;
		    	spColor.a -= fadeDelta * Time.deltaTime;
				spColor.a = Mathf.Clamp(spColor.a, 0, 1);

	        	fadeSp.color = spColor;
	    	}
    	}
        
    }
}
