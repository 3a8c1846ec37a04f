/*
 * Each frame, casts a ray down from 10 units above the object onto the Ground layer. It sets the
 * object's height to the hit point plus offset, and leaves the object unchanged when nothing is
 * hit.
 */
using UnityEngine;

public class StayOnRoad : MonoBehaviour
{
    public Vector3 offset; //!!!Should be Vector3(0, YourColliderYValue, 0)
    // Update is called once per frame
    void Update()
    {
        // Starting the ray above the object lets it find ground that has risen above the object.
        Ray ray = new Ray(transform.position + Vector3.up * 10, Vector3.down);
        RaycastHit hit;
        LayerMask layerMask =  LayerMask.GetMask("Ground");

		if (Physics.Raycast(ray, out hit, 999f, layerMask )) {
			Vector3 pos = transform.position;
            pos.y = hit.point.y;
            transform.position = pos + offset;
        }
    }
}
