/*
 * Handles left clicks on objects in the UtilityButtonsPanel layer, branching on the hit object's
 * name. The panel itself slides open or closed, the restart button reloads the current scene by
 * build index, and the tool button swaps which of two models is shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UtilityButtonsPanel : MonoBehaviour
{
	Vector3 startPos;
	bool isOpen;
	bool isToolsMode = true;
	public GameObject explosionModel;
	public GameObject toolsModel;

	void Awake()
	{
		// Saved so closing returns x to its starting value; opening and closing never change y or
		// z.
		startPos = transform.localPosition;
	}

	#region open-close panel
	void OpenClosePanel()
	{
		if(!isOpen)
		{
			Vector3 curPos = transform.localPosition;
			curPos.x = -0.6f;
			transform.localPosition = curPos;
			isOpen = true;
		}
		else
		{
			Vector3 curPos = transform.localPosition;
			curPos.x = startPos.x;
			transform.localPosition = curPos;
			isOpen = false;
		}
	}
	#endregion

	void Update()
    {
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			int layer = LayerMask.GetMask("UtilityButtonsPanel");
			if (Physics.Raycast(ray, out hit, 999f, layer))
			{
				print(hit.transform.name);
				
				if (hit.transform.name == "UtilityButtonsPanel")
				{
					OpenClosePanel();
				}
				if(hit.transform.name == "RestartButton")
				{
					SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
				}
				if (hit.transform.name == "ToolBombButton")
				{
					// The flag starts true, so the first click shows the explosion model and hides
					// the tools model.
					isToolsMode = !isToolsMode;
					if(isToolsMode)
					{
						toolsModel.SetActive(true);
						explosionModel.SetActive(false);
					}
					if(!isToolsMode)
					{
                        toolsModel.SetActive(false);
                        explosionModel.SetActive(true);
					}
				}
			}
		}
		
    }
}
