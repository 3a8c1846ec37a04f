/*
 * Simulates a car body on a Rigidbody using four raycast suspension points. Start builds the point
 * offsets from trackWidth and wheelbase. Each FixedUpdate casts down from every point and pushes
 * the body along the hit normal with a spring and damper. Only when at least one ray hits does it
 * add yaw torque from sideways speed, sideways drag, a speed-shaped forward force and a
 * minimum-speed push. FixedUpdate reads wheelPoints, which Start fills, and OnDrawGizmosSelected
 * recomputes the same offsets to draw the rays in the editor.
 */
using UnityEngine;

public class CarTorqueEvtenix : MonoBehaviour {
    public float minSpeed;
    public float forwardThrust;
    public float torqueVelocityMult = 1;
    public float thrustVelocityMult = 1;
    public float sidewaysDragMult = 1;
    public float yawDragMult = 1;
    public float springRate = 10;
    public float damperRate = 1;
    /// <summary>
    /// Torque gain rises from 0 at zero sideways speed to 1 at a sideways speed of 100. The curve
    /// is read with the absolute speed, and the sign is applied afterwards.
    /// </summary>
    public AnimationCurve torqueByVelocityCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(100, 1));
    /// <summary>
    /// Thrust gain falls from 1 at rest to 0 at a forward speed of 30, so the speed-proportional
    /// thrust fades out as the car speeds up.
    /// </summary>
    public AnimationCurve thrustByVelocityCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(30, 0));
    public float wheelbase = 1;
    public float trackWidth = 1;
    public float raycastDistance = 1;

    Rigidbody _rb;

    /// <summary>
    /// Caches the Rigidbody on first access and looks it up again whenever the cached reference is
    /// missing or destroyed.
    /// </summary>
    Rigidbody rb {
        get {
            if (!_rb)
                _rb = GetComponent<Rigidbody>();
            return _rb;
        }
    }

    Vector3[] wheelPoints;

    // wheel objects
    public Transform wheelL;
    public Transform wheelR;
    public Transform[] wheel;

    void Start() {
        Vector3 centerOfMass = rb.centerOfMass;
        // Sets the local z of the centre of mass to zero while keeping its x and y.
        centerOfMass.z = -0.00f;
        rb.centerOfMass = centerOfMass;

        wheelPoints = new Vector3[4];

        // Indices 0 and 1 are the front left and right points, and 2 and 3 the rear ones. With
        // trackWidth 2 and wheelbase 4, point 0 is (-1, 0, 2) in local space.
        wheelPoints[0] = new Vector3(-trackWidth * 0.5f, 0, wheelbase * 0.5f);
        wheelPoints[1] = new Vector3(trackWidth * 0.5f, 0, wheelbase * 0.5f);

        wheelPoints[2] = new Vector3(-trackWidth * 0.5f, 0, -wheelbase * 0.5f);
        wheelPoints[3] = new Vector3(trackWidth * 0.5f, 0, -wheelbase * 0.5f);
    }

    void FixedUpdate() {

        // Becomes true when any of the four rays hits, and torque, drag and thrust are applied
        // only in that case.
        bool anchored = false;
        for (int i = 0; i < wheelPoints.Length; i++) {
            Vector3 wPos = transform.TransformPoint(wheelPoints[i]);
            RaycastHit hit;

            // The ray follows the body's own down axis, so a tilted car casts tilted rays.
            if (Physics.Raycast(wPos, -transform.up, out hit, raycastDistance)) {
                anchored = true;

                // Force grows with compression: with raycastDistance 1, a hit at 0.25 and
                // springRate 10, the spring force is 7.5.
                float springForce = (raycastDistance - hit.distance) * springRate;

                Vector3 pointVelocity = rb.GetPointVelocity(wPos);

                // This is the point's vertical speed in the body's local frame. It is clamped to
                // ±2 and negated, so damping opposes that motion with a size of at most 2 ×
                // damperRate.
                float damping = transform.InverseTransformDirection(pointVelocity).y;
                damping = -Mathf.Clamp(damping, -2, 2) * damperRate;

                // spring
                rb.AddForceAtPosition(hit.normal * (springForce + damping), wPos);
            }
        }

        if (anchored) {
            // torque
            Vector3 rbVelocity = rb.velocity;
            Vector3 localVelocity = transform.InverseTransformDirection(rbVelocity);
            float localVelocityX = localVelocity.x;
            // Yaw grows with sideways speed. A local x speed of -50 reads the curve at 50, which
            // gives 0.5 by default, and becomes -0.5 × torqueVelocityMult.
            float yaw = torqueByVelocityCurve.Evaluate(Mathf.Abs(localVelocityX)) * Mathf.Sign(localVelocityX) * torqueVelocityMult;

            // This is the angular speed about the local up axis, clamped to ±1 and negated, so the
            // damping opposes the current spin by at most yawDragMult.
            float yawDamping = transform.InverseTransformDirection(rb.angularVelocity).y;
            yawDamping = -Mathf.Clamp(yawDamping, -1, 1) * yawDragMult;
			

            rb.AddRelativeTorque(0, yaw + yawDamping, 0);

            // thrust
            float orientedSpeedRatio = Mathf.Clamp(localVelocity.z, 0, float.PositiveInfinity);
            // Backward motion makes orientedSpeedRatio 0, so the curve is read at its start while
            // the thrust sign follows localVelocity.z.
            float thrust = thrustByVelocityCurve.Evaluate(orientedSpeedRatio) * localVelocity.z * thrustVelocityMult;

            // The x term pushes against the sideways local velocity, and the z term is the
            // curve-scaled thrust along the local forward axis.
            rb.AddRelativeForce(-localVelocityX * sidewaysDragMult, 0, thrust);

            // When the total speed is below minSpeed, a fixed forwardThrust push along the car's
            // forward axis is added on top.
            if (rb.velocity.magnitude < minSpeed) {
                rb.AddForce(transform.forward * forwardThrust);
            }
        }
    }

    /// <summary>
    /// Rebuilds the same four offsets as Start, so the rays can be drawn in the editor even before
    /// Start has run.
    /// </summary>
    void OnDrawGizmosSelected() {
        Vector3 wheelPointsFL = new Vector3(-trackWidth * 0.5f, 0, wheelbase * 0.5f);
        Vector3 wheelPointsFR = new Vector3(trackWidth * 0.5f, 0, wheelbase * 0.5f);

        Vector3 wheelPointsBL = new Vector3(-trackWidth * 0.5f, 0, -wheelbase * 0.5f);
        Vector3 wheelPointsBR = new Vector3(trackWidth * 0.5f, 0, -wheelbase * 0.5f);

        Gizmos.DrawRay(transform.TransformPoint(wheelPointsFL), -transform.up * raycastDistance);
        Gizmos.DrawRay(transform.TransformPoint(wheelPointsFR), -transform.up * raycastDistance);

        Gizmos.DrawRay(transform.TransformPoint(wheelPointsBL), -transform.up * raycastDistance);
        Gizmos.DrawRay(transform.TransformPoint(wheelPointsBR), -transform.up * raycastDistance);
    }
}
