using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Points the object's forward axis at the camera every frame.
        transform.LookAt(Camera.main.transform);
    }
}
