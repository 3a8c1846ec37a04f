/*
 * Holds a ground mesh reference and polls for a left mouse click each frame.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    public Mesh ground;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

        }
    }
}
