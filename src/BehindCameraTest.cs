/*
 * Each frame, gives every cube inCol when it lies in front of this transform (local z at or above
 * zero) and outCol otherwise.
 */
using UnityEngine;

public class BehindCameraTest : MonoBehaviour
{
    public Transform[] cubes;

    public Material inCol;
    public Material outCol;

    void Update()
    {
        foreach(Transform t in cubes)
        {
            Vector3 pos = t.position;
            // A z of exactly zero, on the plane itself, counts as in front.
            if(transform.InverseTransformPoint(pos).z >= 0)
            {
                t.GetComponent<MeshRenderer>().material = inCol;
            }
            else
            {
                t.GetComponent<MeshRenderer>().material = outCol;
            }
        }
    }
}
