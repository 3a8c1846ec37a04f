/*
 * Pressing H prints each key of LevelSuccess.levelsCompleted to the console.
 */
using UnityEngine;

public class DeleteMeTest : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            foreach (string s in LevelSuccess.levelsCompleted.Keys)
            {
                print(s);
            }
        }
    }
}
