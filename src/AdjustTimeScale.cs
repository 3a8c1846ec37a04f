/*
 * Lets the mouse wheel change the game's time scale in 0.1 steps, scaling the physics step along
 * with it and showing the rounded value on an attached TextMeshPro label; quitting restores the
 * defaults.
 */
using System;
using TMPro;
using UnityEngine;

public class AdjustTimeScale : MonoBehaviour
{
    TextMeshProUGUI textMesh;
    // Start is called before the first frame update
    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) // forward
        {
            Time.timeScale = Time.timeScale < 1 ? Time.timeScale + 0.1f : Time.timeScale;
            // Keeps the physics step proportional to the scale, so at 0.5 it becomes 0.01 and the
            // number of physics steps per real second stays the same.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + Math.Round(Time.timeScale, 2);
            }

		}
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) // backwards 
        {
            // Subtracts only while the scale is at least 0.2, so the lowest reachable value is
            // about 0.1.
            Time.timeScale = Time.timeScale >= 0.2f ? Time.timeScale - 0.1f : Time.timeScale;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + Math.Round(Time.timeScale, 2);
            }
        }
    }

    void OnApplicationQuit()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
}
