using UnityEngine;

/// <summary>
/// Four ray springs at the corners of a wheelbase by trackWidth rectangle push the body up off the
/// ground.
/// </summary>
public class SuspensionOnly : MonoBehaviour
{
    public float raycastDistance = 1;
    public float wheelbase = 1;
    public float trackWidth = 1;

    public float springRate = 10;
    public float damperRate = 1;

    Vector3[] wheelPoints;

    public Transform[] wheel;

    private Rigidbody _rb;
    Rigidbody rb
    {
        get
        {
            if (!_rb)
            {
                _rb = GetComponent<Rigidbody>();
            }
            return _rb;
        }
    }

    void Start()
    {
        wheelPoints = new Vector3[4];
        // Order is front left, front right, rear left, rear right in local space, with y at zero.
        wheelPoints[0] = new Vector3(-trackWidth * .5f, 0, wheelbase * .5f);
        wheelPoints[1] = new Vector3(trackWidth * .5f, 0, wheelbase * .5f);
        wheelPoints[2] = new Vector3(-trackWidth * .5f, 0, -wheelbase * .5f);
        wheelPoints[3] = new Vector3(trackWidth * .5f, 0, -wheelbase * .5f);
    }

    void FixedUpdate()
    {
        for (int i = 0; i < wheelPoints.Length; i++)
        {
            Vector3 raycastPosition = transform.TransformPoint(wheelPoints[i]);
            //This bool is the actual raycast functionality. 
            if (Physics.Raycast(raycastPosition, -transform.up, out RaycastHit hit, raycastDistance))
            {
                //Calculate the amount the wheel is off the ground
                float heightDifference = raycastDistance - hit.distance;
                //Spring rate defines how much force should be applied to the object.
                //This equation applies the proper amount of force to the wheel
                //at a local transform position. 
                float springForce = heightDifference * springRate;
                // Reading the property fetches the Rigidbody the first time.
                Vector3 velocity = rb.GetPointVelocity(raycastPosition);
                //The direction should also be taken into account so that the object
                //does not fly in random directions.
                //Damper rate is an optional variable that adds dampening or "fighting"
                //to the velocity on the object to help it snap to the ground.

                float damping = -Mathf.Clamp(transform.InverseTransformDirection(velocity).y, -2f, 2f) * damperRate;
                // Force follows the ground normal, so slopes also push sideways.
                rb.AddForceAtPosition(hit.normal * (springForce + damping), raycastPosition);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        // These repeat the corners from Start so the gizmo shows them in the editor before play.
        Vector3 vector1 = new Vector3(-trackWidth * .5f, 0, wheelbase * .5f);
        Vector3 vector2 = new Vector3(trackWidth * .5f, 0, wheelbase * .5f);
        Vector3 vector3 = new Vector3(-trackWidth * .5f, 0, -wheelbase * .5f);
        Vector3 vector4 = new Vector3(trackWidth * .5f, 0, -wheelbase * .5f);

        Gizmos.DrawRay(transform.TransformPoint(vector1), -transform.up * raycastDistance);
        Gizmos.DrawRay(transform.TransformPoint(vector2), -transform.up * raycastDistance);
        Gizmos.DrawRay(transform.TransformPoint(vector3), -transform.up * raycastDistance);
        Gizmos.DrawRay(transform.TransformPoint(vector4), -transform.up * raycastDistance);
    }
}
