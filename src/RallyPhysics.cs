/*
 * Holds a car to the road while a ray 0.4 units down hits something. Each physics step it keeps
 * forward speed, scales sideways speed by driftPercent and drops speed along its up axis. It also
 * pushes forward whenever total speed is below minSpeed.
 */
using UnityEngine;

public class RallyPhysics : MonoBehaviour
{
    private Rigidbody rb;

    public float driftPercent;
    public float minSpeed;
    public float forwardThrust;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        Vector3 forwardVel = transform.forward * Vector3.Dot(rb.velocity, transform.forward);
        Vector3 rightVel = transform.right * Vector3.Dot(rb.velocity, transform.right);

        if (Physics.Raycast(new Ray(transform.position, -transform.up), out RaycastHit hit, 0.4f))
        {
                rb.velocity = forwardVel + rightVel * driftPercent;
            if(rb.velocity.magnitude < minSpeed)
            {
                rb.AddForce(transform.forward * forwardThrust);
            }
        }
    }
}
