/*
 * Runs a level's narrator. At Start it plays the narration audio, unless this level's name is
 * already in the static narrationPlayed map, in which case it ends narration at once. When the
 * clip stops on its own, or after a click on the SkipButton layer stops it, SetNarrationTrue hides
 * the skip button and the narrator mesh, sets the Player's narrationDone and records the level.
 * Meanwhile the mesh turns to a random yaw at random intervals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sebae : MonoBehaviour
{
    public float randTalkTurn;
    public float minTalkTurn;
    public float maxTalkTurn;
    private float talkTurnTimer;
    private float timeSinceTalkTurned;

    /// <summary>
    /// Static, so it lasts through scene reloads for the whole run, and a restarted level skips its
    /// narration.
    /// </summary>
    private static Dictionary<string, bool> narrationPlayed = new Dictionary<string, bool>();

    private Player plaScript;

    private AudioSource source;

    private GameObject skipButton;

    private PauseController pauseScript;

    void Awake()
    {
        skipButton = GameObject.Find("SkipButton");
        pauseScript = GameObject.Find("PauseController").GetComponent<PauseController>();
    }

    // Start is called before the first frame update
    void Start()
    {
        plaScript = GameObject.Find("Player").GetComponent<Player>();
        source = GetComponent<AudioSource>();

        bool played = false;
        string levelName = SceneManager.GetActiveScene().name;
        narrationPlayed.TryGetValue(levelName, out played);

        if(played)
        {
            SetNarrationTrue();
        }
        else
        {
            source.Play();
        }

        RerollTalkTurnTimer();
    }

    void TalkTurn()
    {
        Transform mesh = transform.GetChild(0);
        // The yaw is set outright, not added, so with randTalkTurn 10 the mesh stays within 10
        // degrees of its rest angle.
        float rand = Random.Range(-randTalkTurn, randTalkTurn);
        Vector3 angle = mesh.localEulerAngles;
        angle.y = rand;
        mesh.localEulerAngles = angle;
        RerollTalkTurnTimer();
    }

    void RerollTalkTurnTimer()
    {
        talkTurnTimer = Random.Range(minTalkTurn, maxTalkTurn);
        timeSinceTalkTurned = 0;
    }

    void SetNarrationTrue()
    {
        skipButton.SetActive(false);
        plaScript.narrationDone = true;
        transform.GetChild(0).gameObject.SetActive(false);

        string levelName = SceneManager.GetActiveScene().name;
        if(!narrationPlayed.ContainsKey(levelName))
        {
            narrationPlayed.Add(levelName, true);
        }
    }

    void Update()
    {
        //Talk Animation
        timeSinceTalkTurned += Time.deltaTime;
        if(timeSinceTalkTurned >= talkTurnTimer)
        {
            TalkTurn();
        }

        //Narration Done
        if(Time.timeSinceLevelLoad > 0.1f && !source.isPlaying && plaScript.narrationDone == false && !pauseScript.isPaused)
        {
            // The 0.1-second wait and the pause check keep a clip that has not yet started, or is
            // paused, from counting as finished.
            SetNarrationTrue();
            skipButton.SetActive(false);
        }


        if(Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit, 999, LayerMask.GetMask("SkipButton")))
            {
                source.Stop();
                skipButton.SetActive(false);
            }
        }
    }
}
