/*
 * Sets up a UI level button. It labels the button with its scene name and enables it when that
 * scene is in LevelSuccess.levelsCompleted or unlockedByDefault is set. It draws a 0.5-wide
 * world-space line to each child button. When this button's scene is completed, every child button
 * is made interactable too. LoadLevel loads the scene by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
	public bool unlockedByDefault;

	public string myScene;
	Button myButton;
	public Button[] childButtons;

	public GameObject lineRend;


    // Start is called before the first frame update
    void Start()
    {
        transform.GetChild(0).GetComponent<Text>().text = myScene; 

        myButton = this.GetComponent<Button>();
        // Buttons are only ever enabled here, never disabled, so their starting interactable state
        // is what marks them as locked.
        if(LevelSuccess.levelsCompleted.ContainsKey(myScene)){
        	myButton.interactable = true;
        }else if(unlockedByDefault){
        	myButton.interactable = true;
        }

        if(childButtons.Length > 0){
			foreach(Button butts in childButtons){
				LineRenderer lr = Instantiate(lineRend).GetComponent<LineRenderer>();
				lr.useWorldSpace = true;
				lr.startWidth = 0.5f;
				lr.endWidth = 0.5f;
				lr.numCornerVertices = 2;
				lr.SetPosition(0, transform.position);
				lr.SetPosition(1, butts.transform.position);
			}
		}


		//unlock children if we've won the parent level
		if(LevelSuccess.levelsCompleted.ContainsKey(myScene)){
			print ("button "+transform.GetChild(0).GetComponent<Text>().text+" is connected to scene "+myScene + " and that scene is completed.");
        	foreach(Button butts in childButtons){
        		print ("button " + transform.GetChild(0).GetComponent<Text>().text + "has a child named "+butts.name);
        		butts.interactable = true;
        	}
		}
    }

    public void LoadLevel(){
    	SceneManager.LoadScene(myScene);
    }


}
