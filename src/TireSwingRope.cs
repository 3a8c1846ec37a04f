/*
 * Each frame moves the first point of this object's LineRenderer to attachTr's world position. The
 * other points keep their set values.
 */
using UnityEngine;

public class TireSwingRope : MonoBehaviour
{
    public Transform attachTr;
    LineRenderer line;

    void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

    void Update()
    {
        line.SetPosition(0, attachTr.position);
    }
}
