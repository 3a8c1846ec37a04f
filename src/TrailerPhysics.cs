/*
 * Each physics step keeps the trailer's forward speed, scales its sideways speed by driftPercent
 * and drops speed along its up axis, with no ground check.
 */
using UnityEngine;

public class TrailerPhysics : MonoBehaviour
{
    private Rigidbody rb;

    public float driftPercent;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        Vector3 forwardVel = transform.forward * Vector3.Dot(rb.velocity, transform.forward);
        Vector3 rightVel = transform.right * Vector3.Dot(rb.velocity, transform.right);

        rb.velocity = forwardVel + rightVel * driftPercent;
    }
}
