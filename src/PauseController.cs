/*
 * Runs the pause menu. Escape opens or closes it, and left clicks are raycast against the
 * PauseMenu layer to resume, restart the current scene or load build index 1. Pausing sets
 * Time.timeScale to 0, pauses two named audio sources and hides the completion panel once level
 * scoring is done. Unpausing reverses these steps except for the completion panel. While the
 * surveyor is deployed, pausing also frees the cursor and switches from the first-person camera to
 * Main Camera, and unpausing switches back. Player reads isPaused to hold off ground editing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseController : MonoBehaviour
{
    public GameObject pauseMenuPanel;
    public bool isPaused;

    public LevelSuccess levSuc;
    public GameObject completionPanel;

    /// <summary>
    /// Read to learn whether the surveyor is deployed, which decides whether the cursor and cameras
    /// are swapped.
    /// </summary>
    SurveyorDeploy depScript;

    void Awake()
    {
        // Both lookups happen once in Awake, so objects named LevelSuccess and
        // ToolButton_DeploySurveyor must exist in the scene when it loads.
        levSuc = GameObject.Find("LevelSuccess").GetComponent<LevelSuccess>();
        depScript = GameObject.Find("ToolButton_DeploySurveyor").GetComponent<SurveyorDeploy>();
    }
    /// <summary>
    /// The two branches test the same flag, so only one runs per call. Objects named Sebae,
    /// AmbientSFX, RushFPSPlayer and Main Camera are found by name on every call, so each must
    /// exist, or GetComponent on the null result throws.
    /// </summary>
    void TogglePauseMenuOpenClose(bool makePaused)
    {
        print("pause menu toggled");
        //toggling paused on
        if (makePaused == true)
        {
            isPaused = true;
            pauseMenuPanel.SetActive(true);
            // A time scale of 0 stops physics and anything driven by Time.deltaTime, including
            // Player's edit timer.
            Time.timeScale = 0f;
            GameObject.Find("Sebae").GetComponent<AudioSource>().Pause();
            GameObject.Find("AmbientSFX").GetComponent<AudioSource>().Pause();

            //hide the completion panel while paused
            if (levSuc.LevelScoringIsComplete == true)
            {
                completionPanel.SetActive(false);
            }

            print("menu on");

            if (depScript.DepState == SurveyorDeploy.DeployState.deployed)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                // The camera on the first child of RushFPSPlayer is switched off and the one on
                // Main Camera is switched on, together with a free, visible cursor, so the menu
                // can be pointed at.
                GameObject.Find("RushFPSPlayer").transform.GetChild(0).GetComponent<Camera>().enabled = false;
                GameObject.Find("Main Camera").GetComponent<Camera>().enabled = true;
            }
        }
        //toggling paused off
        if (makePaused == false)
        {
            print("menu off");
            isPaused = false;
            pauseMenuPanel.SetActive(false);
            // Setting the scale back to 1 resumes physics and every timer that uses
            // Time.deltaTime.
            Time.timeScale = 1f;
            GameObject.Find("Sebae").GetComponent<AudioSource>().UnPause();
            GameObject.Find("AmbientSFX").GetComponent<AudioSource>().UnPause();

            // Mirrors the pause branch: the cursor is locked and hidden again and the view goes
            // back to the first-person camera.
            if (depScript.DepState == SurveyorDeploy.DeployState.deployed)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
                GameObject.Find("RushFPSPlayer").transform.GetChild(0).GetComponent<Camera>().enabled = true;
                GameObject.Find("Main Camera").GetComponent<Camera>().enabled = false;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The panel's active state, not isPaused, decides which way to toggle, so the two
            // agree only while this method is the one that shows and hides the panel.
            if (!pauseMenuPanel.activeSelf)
            {
                print("pause menu was off, trying to turn it on");
                TogglePauseMenuOpenClose(true);
            }
            else if (pauseMenuPanel.activeSelf)
            {
                print("pause menu was on, trying to turn it off");
                TogglePauseMenuOpenClose(false);
            }
            
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            LayerMask mask = LayerMask.GetMask("PauseMenu");
            // Clicks are checked every frame, not only while paused. Buttons are told apart by
            // object name, so renaming one stops its action.
            if (Physics.Raycast(ray, out hit, 999f, mask))
            {
                if (hit.transform.name == "Button_Resume")
                {
                    //hide panel
                    TogglePauseMenuOpenClose(false);
                }
                if (hit.transform.name == "Button_Restart")
                {
                    // Time.timeScale is global and a scene load does not reset it, so it is set
                    // back to 1 first. Otherwise the reloaded scene would start frozen.
                    Time.timeScale = 1f;
                    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                }
                if (hit.transform.name == "Button_Quit")
                {
                    Time.timeScale = 1f;
                    // Quit loads build index 1, the same scene TitleScreenBegin loads, again after
                    // restoring the time scale.
                    SceneManager.LoadScene(1);
                }

            }
        }
    }
}
