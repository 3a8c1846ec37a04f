/*
 * Handles main menu clicks by raycasting from the mouse through the main camera and matching the
 * hit object's name. Play and Back swap the top and play menu layers and clear the clicked
 * button's hover text. Continue loads build index 1 with saved progress, Quit exits, and the two
 * social buttons open external pages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
	public GameObject menuRoot;
	public GameObject playerArm;
	public HandController handScript;

	public GameObject topLayer;
	public GameObject playLayer;

	/// <summary>
	/// Empty dictionaries used as defaults when no saved progress exists.
	/// </summary>
	public static Dictionary<string, bool> levelsCompleted_def= new Dictionary<string, bool>();
	public static Dictionary<string, int> levelScores_def = new Dictionary<string, int>();

    // Update is called once per frame
    void Update()
    {
        RaycastHit mouseRaycast; //we register a selector push on the menu if we're mousing over a point

        if(Input.GetMouseButtonDown(0) && 
        	Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out mouseRaycast)){

    		if(mouseRaycast.transform.name == "Button_Play"){
    			topLayer.SetActive(false);
    			playLayer.SetActive(true);

    			mouseRaycast.transform.GetComponent<MainMenuButton>().ResetText();
    		}

    		if(mouseRaycast.transform.name == "Button_Continue"){
    			SceneManager.LoadScene(1);

				// LoadScene completes on a later frame, so progress is loaded into LevelSuccess
				// before the next scene's Start methods read it.
				LevelSuccess.levelsCompleted = ES3.Load ("levelsCompleted", levelsCompleted_def);
				LevelSuccess.levelScores = ES3.Load ("levelScores", levelScores_def);
    		}

    		if(mouseRaycast.transform.name == "Button_Back"){
    			topLayer.SetActive(true);
    			playLayer.SetActive(false);

    			mouseRaycast.transform.GetComponent<MainMenuButton>().ResetText();
    		}

    		if(mouseRaycast.transform.name == "Button_Quit"){
    			Application.Quit();
    		}

    		if(mouseRaycast.transform.name == "Button_Discord"){
    			Application.OpenURL("https://chat.example/invite");
    		}

    		if(mouseRaycast.transform.name == "Button_Twitter"){
    			Application.OpenURL("https://social.example/gamestudio");
    		}
        }
    }
}
