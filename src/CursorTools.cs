/*
 * Moves the active tool model to where the mouse ray hits the Cursor layer, and chooses which tool
 * is shown. While the shoot toolbar button is on, the plank gun is shown and the cursor sphere is
 * hidden; when it turns off, the wrench returns. When not shooting and the surveyor is not
 * deploying, left click selects the wrench and right click the hammer, each playing a random clip
 * from its set. Awake looks up the buttons and the cursor sphere by scene object name, so those
 * objects must exist when it runs.
 */
using UnityEngine;

public class CursorTools : MonoBehaviour {

	public Transform handTr, wrenchTr, hammerTr, plankgunTr;
    GameObject cursorSphereModel;
	Transform toolTr;
	public AudioSource wreSrc, hamSrc;
	public AudioClip[] wreClips, hamClips;
    
    SurveyorDeploy depScript;
    Button_Toolbar butShoot;
    
	private void Awake() {
		// The wrench is the starting tool. toolTr is whichever tool Update moves to the cursor
		// hit.
		toolTr = wrenchTr;
        butShoot = GameObject.Find("ToolButton_WrenchOrShoot").GetComponent<Button_Toolbar>();
        depScript = GameObject.Find("ToolButton_DeploySurveyor").GetComponent<SurveyorDeploy>();
        cursorSphereModel = GameObject.Find("CursorSphere").transform.GetChild(0).gameObject;
	}
    
	void Update() {
		Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        LayerMask layerMask = LayerMask.GetMask("Cursor");
        if (Physics.Raycast(mRay, out hit, 999f, layerMask))
        {
			// This moves the tool chosen on an earlier frame, because the tool selection below
			// runs after this move.
			toolTr.position = hit.point;
        }







        //Shooting.
        if(butShoot.IsOn) {
			toolTr = plankgunTr;
			hammerTr.gameObject.SetActive(false);
			wrenchTr.gameObject.SetActive(false);
			plankgunTr.gameObject.SetActive(true);            
            cursorSphereModel.SetActive(false);
		}
		else if(plankgunTr.gameObject.activeSelf) { 
			toolTr = wrenchTr;
			hammerTr.gameObject.SetActive(false);
			wrenchTr.gameObject.SetActive(true);
			plankgunTr.gameObject.SetActive(false);
            cursorSphereModel.SetActive(true);
        }







        
        if(!butShoot.IsOn && depScript.DepState!=SurveyorDeploy.DeployState.deploying) {
			if(Input.GetMouseButtonDown(0)) {
				toolTr = wrenchTr;
				hammerTr.gameObject.SetActive(false);
				wrenchTr.gameObject.SetActive(true);
				plankgunTr.gameObject.SetActive(false);
				// Integer Random.Range excludes its upper bound, so the picked index runs from 0
				// to Length - 1.
				wreSrc.clip = wreClips[Random.Range(0,wreClips.Length)];
				wreSrc.Play();
			}
			if(Input.GetMouseButtonDown(1)) {
				toolTr = hammerTr;
				hammerTr.gameObject.SetActive(true);
				wrenchTr.gameObject.SetActive(false);
				plankgunTr.gameObject.SetActive(false);
				hamSrc.clip = hamClips[Random.Range(0,hamClips.Length)];
				hamSrc.Play();
			}
		}


	}


	
}
