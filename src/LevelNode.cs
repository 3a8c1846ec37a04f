/*
 * One node in the 3D level map. Awake draws a line from the node to each assigned child node and
 * hides the info panel. Start sets the lock state from LevelSuccess.levelsCompleted and
 * unlockedByDefault, and for a completed level it also unlocks both child nodes. The box material
 * shows the state: completed takes priority over unlocked, then locked. HandController reads
 * levelLocked, box, levelModel, camPos and levelSceneName when the node is clicked.
 */
using UnityEngine;

public class LevelNode : MonoBehaviour {

	public GameObject linePr; //line prefab
	public Transform child1Tr; //up and to the right
	public Transform child2Tr; //down and to the right
	public Transform camPos;

	public GameObject box;
	public GameObject levelModel;


	public GameObject mapInfoPanel;
	public TextMesh mapInfoText;

	public string levelDisplayName;
	public int budget;

	public string levelSceneName;

	public bool levelLocked = true;

	public bool unlockedByDefault;

	public Material levelUnlockedMat;
	public Material levelLockedMat;
	public Material levelCompleteMat;

	void Awake(){
		//if there's a chile node, draw a line
		if(child1Tr != null){

			GameObject line1 = Instantiate(linePr);
			line1.transform.parent = transform;
			LineRenderer lr = line1.GetComponent<LineRenderer>();
			lr.SetPosition(0, transform.position);
			lr.SetPosition(1, child1Tr.position);

		}

		if(child2Tr != null){

			GameObject line2 = Instantiate(linePr);
			line2.transform.parent = transform;
			LineRenderer lr2 = line2.GetComponent<LineRenderer>();
			lr2.SetPosition(0, transform.position);
			lr2.SetPosition(1, child2Tr.position);

		}

		mapInfoPanel.SetActive(false);

	}

	void Start(){
		if(LevelSuccess.levelsCompleted.ContainsKey(levelSceneName)){
			levelLocked = false;

			if(child1Tr != null){
				// Children are unlocked through ToggleLockState, so each assigned child transform
				// must carry a LevelNode component.
				child1Tr.GetComponent<LevelNode>().ToggleLockState(false);
			}

			if(child2Tr != null){
				child2Tr.GetComponent<LevelNode>().ToggleLockState(false);
			}

		}else if(unlockedByDefault){
			levelLocked = false;
		}

		if(!levelLocked){
			ToggleLockState(false);
		}else if(levelLocked){
			ToggleLockState(true);
		}

		if(LevelSuccess.levelsCompleted.ContainsKey(levelSceneName)){
			box.GetComponent<MeshRenderer>().material = levelCompleteMat;

			print (levelSceneName+" has been turned green");
		}


	}

	public void ToggleLockState(bool isLocked){
		if(isLocked){
			levelLocked = true;
			box.GetComponent<MeshRenderer>().material = levelLockedMat;

		}else if(!isLocked){
			levelLocked = false;
			box.GetComponent<MeshRenderer>().material = levelUnlockedMat;


			// A completed level overrides the unlocked material, so a completed level unlocked
			// from a parent still shows levelCompleteMat.
			if(LevelSuccess.levelsCompleted.ContainsKey(levelSceneName)){
				box.GetComponent<MeshRenderer>().material = levelCompleteMat;
			}

		}
	}

	public void ToggleMapInfoPanel(bool isOn){
		if(isOn){ //set map text and turn on panel
			// Panel text is the display name and, on a new line, the budget in dollars, e.g. a
			// budget of 500 gives Budget: $500.
			mapInfoText.text = levelDisplayName +"\nBudget: $" + budget.ToString();
			mapInfoPanel.SetActive(true);
		}else{ //turn off panel
			mapInfoPanel.SetActive(false);
		}
	}

}
