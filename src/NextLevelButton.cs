using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

/// <summary>
/// Pulses its scale up and down forever and sets isClicked when clicked by a raycast on the
/// "NextButton" layer.
/// </summary>
public class NextLevelButton : MonoBehaviour
{
    public bool isClicked;

    bool scalingUp;
    public float maxScale;
    public float minScale;
    public float scaleDelta;

    /// <summary>
    /// Starting here means the scale begins at its scene value and eases to 0.12 over 2 s, each
    /// time the button is shown.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(IncreaseScale());
    }

    IEnumerator IncreaseScale()
    {
        float time = 0f;
        float duration = 2f;

        float startScale = transform.localScale.x;
        // These fixed end scales are used instead of maxScale and minScale.
        float endScale = 0.12f; //max scale

        while (time < duration)
        {
            time += Time.deltaTime;

            // Clamp keeps the last frame from overshooting; e.g. time 2.01 of 2 gives 1.
            float lerp = Mathf.Clamp01(time / duration); //goes to 1 over the un of given duration
            float newScale = Easing.EaseInOutSine(startScale, endScale, lerp);
            transform.localScale = new Vector3(newScale, newScale, newScale);

            yield return null;
        }

        // Each phase starts the other, so the pulse runs for as long as the object is active.
        StartCoroutine(DecreaseScale());
    }

    IEnumerator DecreaseScale()
    {
        float time = 0f;
        float duration = 2f;

        float startScale = transform.localScale.x;
        float endScale = 0.09103663f; //min scale

        while (time < duration)
        {
            time += Time.deltaTime;

            float lerp = Mathf.Clamp01(time / duration); //goes to 1 over the un of given duration
            float newScale = Easing.EaseInOutSine(startScale, endScale, lerp);
            transform.localScale = new Vector3(newScale, newScale, newScale);

            yield return null;
        }

        StartCoroutine(IncreaseScale());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            int lm = LayerMask.GetMask("NextButton");
            if (Physics.Raycast(ray, out hit, 999f, lm))
            {
                //flag the button as clicked
                isClicked = true;
            }
        }
    }
}
