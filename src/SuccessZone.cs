/*
 * Scores cars that reach a goal trigger and sets ScoreIsWin once the score reaches winScore. Each
 * car, known by its collider's parent object, counts only once: it adds one point, up to winScore,
 * plays a random clip on the car's AudioSource if it has one, flashes the zone white and starts
 * the car's CarHasHitGoal countdown. Update lowers the score by scoreDecreasePerTick every
 * timeUntilScoreDec seconds, fades the flash and dims the text as the next decrease nears.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SuccessZone : MonoBehaviour
{
    private int score;
    public int winScore;
    private bool scoreIsWin;
    public bool ScoreIsWin
    {
        get { return scoreIsWin; }
    }

    public TextMeshProUGUI text;

    private Color origCubeColor;
    private Material cubeMat;

    /// <summary>
    /// Cars stay in this list after scoring, so the same car cannot win back points lost to decay.
    /// </summary>
    private List<GameObject> seenCars = new List<GameObject>();

    private AudioSource source;
    public AudioClip[] clips;

    public float timeUntilScoreDec;
    private float timeSinceScoreDec;

    public int scoreDecreasePerTick;

    void Start()
    {
        cubeMat = GetComponent<MeshRenderer>().material;
        origCubeColor = cubeMat.color;

        UpdateText();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Car")
        {
            bool passedThrough = false;
            foreach(GameObject go in seenCars)
            {
                if(go == other.transform.parent.gameObject)
                {
                    passedThrough = true;
                }
            }

            if(!passedThrough)
            {
                if(score < winScore)
                {
                    score++;
                }
                UpdateText();

                seenCars.Add(other.transform.parent.gameObject);

                // Resets the decay timer, so each new car puts off the next decrease by a full
                // period.
                timeSinceScoreDec = 0;

                //Play a random clip if the car has an audio source
                if(other.transform.parent.gameObject.GetComponent<AudioSource>() != null)
                {
                    other.transform.parent.gameObject.GetComponent<AudioSource>().clip = clips[Random.Range(0, clips.Length)];
                    other.transform.parent.gameObject.GetComponent<AudioSource>().Play();
                }

                //Change successzone's color to be a fun color

                cubeMat.color = Color.white;

                other.transform.parent.gameObject.GetComponent<CarHasHitGoal>().StartCountDown();
            }
        }
    }

    void UpdateText()
    {
        text.text = score + "/" + winScore;
    }

    void ColorTextForScoreDec()
    {
        // Alpha runs from 1 just after a reset down to 0.5 at a decrease; halfway through, percent
        // 0.5 gives 0.75.
        float percent = timeUntilScoreDec > 0 ? timeSinceScoreDec / timeUntilScoreDec : 0;
        Color col = text.faceColor;
        col.a = ((1 - percent) / 2) + .5f;

        text.faceColor = col;
    }

    void Update()
    {
        if(score >= winScore)
        {
            scoreIsWin = true;
        }
        else
        {
            scoreIsWin = false;
        }

        // A period of zero or less turns decay off.
        if(timeUntilScoreDec > 0)
        {
            timeSinceScoreDec += Time.deltaTime;
            if(timeSinceScoreDec >= timeUntilScoreDec)
            {
                score -= scoreDecreasePerTick;
                if(score < 0)
                {
                    score = 0;
                }
                timeSinceScoreDec = 0;

                UpdateText();
            }
        }

        Color cubeColor = cubeMat.color;
        // Moves 1 percent of the way back each frame, so after about 230 frames a tenth of the
        // difference remains.
        cubeColor = Color.Lerp(cubeColor, origCubeColor, .01f);
        cubeMat.color = cubeColor;

        ColorTextForScoreDec();
    }
}
