/*
 * At Awake, moves the rigidbody's center of mass to cogTr.localPosition. That position matches
 * cogTr's place only when cogTr is a direct child.
 */
using UnityEngine;

public class SetCenterOfGravity : MonoBehaviour
{
    public Transform cogTr;
    void Awake()
    {
        GetComponent<Rigidbody>().centerOfMass = cogTr.localPosition;
    }
}
