/*
 * Shows the plank gun while the ToolButton_WrenchOrShoot toolbar button is on, and the wrench or
 * hammer while it is off. While it is off, a left click picks the wrench and a right click the
 * hammer. lastWasWrench remembers that pick, so the refresh at the top of each frame keeps showing
 * it.
 */
using UnityEngine;

public class FPSToolModels : MonoBehaviour
{
    bool isShoot = true;

    private Button_Toolbar butShoot;
    public GameObject wrenchGO;
    public GameObject hammerGO;
    public GameObject plankgunGO;

    void Awake()
    {
        // Found by object name, so a scene object with that name and a Button_Toolbar must exist
        // when this wakes.
        butShoot = GameObject.Find("ToolButton_WrenchOrShoot").GetComponent<Button_Toolbar>();
    }

    /// <summary>
    /// Starts false, so the hammer shows first when shooting is off.
    /// </summary>
    private bool lastWasWrench;

    void Update()
    {
        if(butShoot.IsOn)
        {
            isShoot = true;

            wrenchGO.SetActive(false);
            hammerGO.SetActive(false);
            plankgunGO.SetActive(true);
        }

        if(!butShoot.IsOn)
        {
            isShoot = false;

            if(lastWasWrench)
            {
                wrenchGO.SetActive(true);
                hammerGO.SetActive(false);
            }
            else
            {
                wrenchGO.SetActive(false);
                hammerGO.SetActive(true);
            }
           plankgunGO.SetActive(false);

            
        }

        if(!butShoot.IsOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastWasWrench = true;
                wrenchGO.SetActive(true);
                hammerGO.SetActive(false);
                plankgunGO.SetActive(false);
            }

            if (Input.GetMouseButtonDown(1))
            {
                lastWasWrench = false;
                wrenchGO.SetActive(false);
                hammerGO.SetActive(true);
                plankgunGO.SetActive(false);
            }
        }
    }
}
