/*
 * Makes the body hop once it has no Ground-layer collider beneath its jumpRay point within 999
 * units, adding jumpVelocity upward a single time. Half a second after that, a short downward ray
 * from landRay that hits any collider other than itself allows the next jump. Angular velocity is
 * cleared every frame while airborne.
 */
using UnityEngine;

public class LeetJump : MonoBehaviour
{
    public Transform jumpRay;
    public Transform landRay;
    private bool hasJumped = false;
    public float jumpVelocity;
    private float timeSinceJumped;
    void LandedCheck()
    {
        Ray landRay = new Ray(this.landRay.position, -transform.up);
        Debug.DrawRay(landRay.origin, landRay.direction, Color.black, 1);
        if (Physics.Raycast(landRay, out RaycastHit hit, .1f))
        {
            print("hit transform = " + hit.transform.name);
            if (hit.transform != transform)
            {
                hasJumped = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(hasJumped)
        {
            timeSinceJumped += Time.deltaTime;
            // The delay stops the ground just left behind from counting as a landing at once.
            if(timeSinceJumped >= .5f)
            {
                LandedCheck();
            }

            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
        Ray jumpRay = new Ray(this.jumpRay.position, Vector3.down);
        LayerMask groundLayer = LayerMask.GetMask("Ground");
        if (!hasJumped && !Physics.Raycast(jumpRay, out RaycastHit hit, 999, groundLayer))
        {
            print("bhop");
            GetComponent<Rigidbody>().AddForce(Vector3.up * jumpVelocity);
            hasJumped = true;
            timeSinceJumped = 0;
        }
    }
}
