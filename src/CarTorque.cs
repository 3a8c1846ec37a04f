/*
 * Steers a grounded rigidbody car each physics step from its local velocity: sideways slip yields
 * yaw torque and sideways drag, forward speed yields thrust, and a push keeps it above minSpeed.
 */
using UnityEngine;

public class CarTorque : MonoBehaviour {
    // Emulates steering behavior of a car
    public float torqueVelocityMult=1;
    public float thrustVelocityMult=1;
    public float sidewaysDragMult=.5f;
    public AnimationCurve torqueByVelocityCurve = new AnimationCurve (new Keyframe[2] { new Keyframe (0, 0), new Keyframe (100, 1) });
    public AnimationCurve thrustByVelocityCurve = new AnimationCurve (new Keyframe[2] { new Keyframe (0, 1), new Keyframe (30, 0) });

    Rigidbody rb;

    public float minSpeed;
    public float forwardMove;
    public float torqueRayDist;

    void Awake(){
        rb = GetComponent<Rigidbody> ();
    }


    void FixedUpdate () {
        RaycastHit hit;
        // All forces apply only while a downward ray hits something within torqueRayDist.
        if (Physics.Raycast (new Ray (transform.position, -transform.up), out hit, torqueRayDist)) {

            if(rb.velocity.magnitude<minSpeed){
                rb.AddForce(transform.forward*forwardMove*Time.deltaTime);
            }   

            Vector3 rbVelocity = rb.velocity;
            Vector3 localVelocity = transform.InverseTransformDirection (rbVelocity);
            float localVelocityX = localVelocity.x;
            float localVelocityZ = localVelocity.z;
            // Turning
            float torqueByVelocity = torqueByVelocityCurve.Evaluate (Mathf.Abs(localVelocityX))*Mathf.Sign(localVelocityX)*torqueVelocityMult;
            rb.AddRelativeTorque (0, torqueByVelocity, 0);
            // Braking (Thrust)
            float thrust = thrustByVelocityCurve.Evaluate (Mathf.Clamp (localVelocityZ, 0, Mathf.Infinity)) * localVelocityZ*thrustVelocityMult;
            
            // Pushes against sideways slip in proportion to it.
            rb.AddRelativeForce (-localVelocityX*sidewaysDragMult, 0, thrust);
        }
    }
}
