/*
 * Tilts the camera up to 15 degrees on each axis from its starting angles, following the mouse
 * position as a fraction of the screen size.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour
{
    public Vector3 startRot;

    void Awake()
    {
        startRot = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        float percentY = (Input.mousePosition.y / Screen.height);
        float percentX = (Input.mousePosition.x / Screen.width);

        Vector3 rotVector = Vector3.zero;

        // A mouse at screen centre gives 0.5 on both axes, so a 7.5-degree offset each.
        rotVector.y = percentX * 15;
        rotVector.x = percentY * 15;

        transform.eulerAngles = startRot + rotVector;
    }
}
