/*
 * Runs a small state machine for deploying a surveyor object. Clicking the toolbar button or
 * pressing the toggle key spawns a preview that follows the mouse. A left click elsewhere deploys
 * the preview once its ground check reports contact, and Tab or Escape leaves deployed mode.
 * Deploying moves view and audio from the main camera to the instance's child, and exiting gives
 * them back. Update runs every check each frame in a fixed order, so later blocks see state
 * changes made earlier in the same frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SurveyorDeploy : MonoBehaviour
{
	#region variables
	DeployState depState;
    public DeployState DepState => depState;

    public GameObject survGO;
	GameObject survInstance;
	GameObject maincamGO;
	public KeyCode toggleKey;
	public GameObject buttonModel;
	float rotVel;
	public float rotAccel;
	public float rotDrag;
	public float minVelJump;
	public MeshRenderer sphereMeshRend;
	public Material white;
	public Material white_bright;

	public enum DeployState
	{
		standby, 
		deploying,
        justdeployed,
		deployed
	}
	#endregion

	private void Awake()
    {
		// Cached once in Awake; deploying and exiting switch its Camera and AudioListener off and
		// on.
		maincamGO = Camera.main.gameObject;
    }

    #region function with raycast
    private void DeploySurveyor()
	{
		// deploy the Surveyor
		maincamGO.GetComponent<AudioListener>().enabled = false;
		maincamGO.GetComponent<Camera>().enabled = false;
		// Read GetChild(2) before child 1 is unparented below, because removing that child shifts
		// the later indices down.
		survInstance.transform.GetChild(2).gameObject.SetActive(false);
		survInstance.transform.GetChild(1).gameObject.SetActive(true);
		survInstance.transform.GetChild(1).GetComponent<SurveyorRespawn>().spawnPoint = 
			survInstance.transform.GetChild(2);
		survInstance.transform.GetChild(1).parent = null;
		depState = DeployState.justdeployed;
		survInstance.GetComponent<StayOnRoad>().enabled = true;
	}

	public void ExitSurveyorMode()
	{
		// exit Surveyor mode
		maincamGO.GetComponent<AudioListener>().enabled = true;
		maincamGO.GetComponent<Camera>().enabled = true;
		// Finds objects by exact name, and GameObject.Find only returns active objects.
		Destroy(GameObject.Find("Surveyor"));
		Destroy(GameObject.Find("RushFPSPlayer"));
		depState = DeployState.standby;
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}

	private void Update()
    {
		if (depState==DeployState.justdeployed)
        {
			// The click handler below sets justdeployed, so the deploy frame skips the Tab/Escape
			// exit check, and this line promotes the state on the next frame.
			depState = DeployState.deployed;
        }

		if (depState == DeployState.deploying)
		{
			// follow camera around
			Ray raym = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitm;
			int LayerN = LayerMask.GetMask("Ground");
			if (Physics.Raycast(raym, out hitm, 999f, LayerN))
			{
				survInstance.transform.position = hitm.point;
			}
			LayerN = LayerMask.GetMask("Default");
			// Runs after the Ground cast, so when both layers are hit, the Default hit overrides
			// the Ground position.
			if (Physics.Raycast(raym, out hitm, 999f, LayerN))
			{
				survInstance.transform.position = hitm.point;
			}

		}

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		int layer = LayerMask.GetMask("Toolbar");
		if (Physics.Raycast(ray, out hit, 999f, layer))
        {
			if (hit.transform.gameObject == this.gameObject)
            {
				// While the button is hovered, speed jumps to at least minVelJump and then grows
				// by rotAccel each frame. Otherwise rotDrag scales it, so 100 with a drag of 0.9
				// falls to 90, then 81.
				if (rotVel < minVelJump)
                {
					rotVel = minVelJump;
				}
				rotVel += rotAccel;
				
				// Comparing first avoids reassigning the material on every hovered frame.
				if(sphereMeshRend.sharedMaterial != white_bright)
                {
					sphereMeshRend.material = white_bright;
				}
			}
			else
            {
				rotVel *= rotDrag;

				if (sphereMeshRend.sharedMaterial != white)
				{
					sphereMeshRend.material = white;
				}
			}

		}
		else
        {
			rotVel *= rotDrag;

			if (sphereMeshRend.sharedMaterial != white)
			{
				sphereMeshRend.material = white;
			}
		}
		buttonModel.transform.Rotate(Vector3.up, rotVel * Time.deltaTime);

		if(depState != DeployState.deployed)
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit hit2;
				if (Physics.Raycast(ray, out hit2, 999f, layer))
				{
					if (hit2.transform.gameObject == this.gameObject)
					{
						if (depState == DeployState.standby)
						{
							// open surveyor model in front of player

							survInstance = Instantiate(survGO);
							survInstance.name = "Surveyor";
							depState = DeployState.deploying;
						}
						else if (depState == DeployState.deploying)
						{
							Destroy(survInstance);
							depState = DeployState.standby;
						}
					}
				}
				else if (depState == DeployState.deploying)
				{
					// A click off the button while deploying deploys only when the ground check on
					// child 2 reports contact; otherwise the preview stays.
					if (survInstance.transform.GetChild(2).GetComponent<SurveyorDeployGroundCheck>().isGrounded)
					{
						DeploySurveyor();
					}
				}
			}
		if (depState == DeployState.deployed)
		{
			if (Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Escape))
			{
				ExitSurveyorMode();
			}
		}
		#endregion

		#region function with key
		if (depState == DeployState.standby && Input.GetKeyDown(toggleKey))
		{
			// open surveyor model in front of player

			survInstance = Instantiate(survGO);
			survInstance.name = "Surveyor";
			depState = DeployState.deploying;
		}
		else if (depState == DeployState.deploying && Input.GetKeyDown(toggleKey))
		{
			Destroy(survInstance);
			depState = DeployState.standby;
		}

        // Escape is checked here in every state, after the exit check above. It destroys the
        // current instance and returns to standby.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Destroy(survInstance);
            depState = DeployState.standby;
        }

        #endregion
    }
}
