/*
 * Turns a disabled RushController back on once something lies within 0.5 units below this object
 * and nothing on the Tire layer does.
 */
using UnityEngine;
using JTools;

public class TireSwingRushEnabler : MonoBehaviour
{
    RushController rCon;

    void Awake()
    {
        rCon = GetComponent<RushController>();
    }

    void Update()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, Vector3.down);
        if (!rCon.enabled && Physics.Raycast(ray, out hit, 0.5f))
        {
            RaycastHit hit2;
            LayerMask tireMask = LayerMask.GetMask("Tire");
            // The first raycast hits any layer, so this Tire-only ray is needed. If the tire is
            // within reach, the controller stays off even when ground is also close.
            if (!Physics.Raycast(ray, out hit2, 0.5f, tireMask))
            {
                rCon.enabled = true;
            }
        }
    }
}
