/*
 * Lets the player ride a physics tire. A trigger messenger calls EnableSwinging, which parents the
 * player to the tire at a left or right seat offset, makes the player's body kinematic and
 * non-colliding, and zeroes its move speed after saving its mass and speed. While riding, the
 * Vertical axis pushes the tire, and Jump calls ExitSwing. ExitSwing restores those values, throws
 * the player and switches RushController off until TireSwingLandingReenabler finds ground. A
 * one-second cooldown after dismount keeps the trigger from remounting the player.
 */
using UnityEngine;
using JTools;

public class TireSwing : MonoBehaviour
{
    public Vector3 leftOffset;
    public Vector3 rightOffset;

    public float playerSetMass;
    float playerOrigMass;
    float origMoveSpeed;

    bool playerIsSwinging = false;

    GameObject playerGO;
    Rigidbody rb;

    public float forMult;
    public float rotMult;

    bool justDismounted = false;
    float justDismountedTimer = 0f;
    public float dismJumpVel;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void EnableSwinging(Collider other, bool isLeft)
    {
        // During the one-second cooldown after a dismount, trigger entries are ignored. Only
        // objects tagged Player can mount.
        if (justDismounted == false && other.tag == "Player")
        {
            playerGO = other.gameObject;

            Vector3 addedVelForSpin = other.GetComponent<Rigidbody>().velocity;
            addedVelForSpin.y = 0f;
            // The player's horizontal velocity times 50 becomes a force on the tire, so running
            // into it sets it swinging. For example, 4 m/s forward gives a force of 200 that step.
            GetComponent<Rigidbody>().AddForce(addedVelForSpin * 50f);

            // With collisions off, the player's body doesn't push against the tire it is about to
            // be parented to.
            other.GetComponent<Rigidbody>().detectCollisions = false;
            other.gameObject.GetComponent<RushController>().lockCamera = true;
            // Mass and moveSpeed are saved before being overwritten so ExitSwing can restore them.
            // ExitSwing restores whatever the last mount saved.
            playerOrigMass = other.GetComponent<Rigidbody>().mass;
            other.GetComponent<Rigidbody>().mass = playerSetMass;
            //store the moveSpeed on player object
            origMoveSpeed = other.gameObject.GetComponent<RushController>().moveSpeed;
            //set the moveSpeed to 0
            other.gameObject.GetComponent<RushController>().moveSpeed = 0f;
            // Kinematic lets the player follow the tire through parenting instead of being moved
            // by physics.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            other.transform.parent = this.transform;

            if (isLeft)
            {
                other.transform.localPosition = Vector3.zero + leftOffset;
            }else
            {
                other.transform.localPosition = Vector3.zero + rightOffset;
            }

            playerIsSwinging = true;
        }
    }

    void ExitSwing()
    {
        playerGO.transform.parent = null;
        playerGO.GetComponent<Rigidbody>().mass = playerOrigMass;
        playerGO.GetComponent<RushController>().moveSpeed = origMoveSpeed;
        playerGO.GetComponent<RushController>().lockCamera = false;
        playerGO.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        // Gravity is switched on whatever its state was before mounting, since that state is never
        // saved.
        playerGO.gameObject.GetComponent<Rigidbody>().useGravity = true;
        playerGO.gameObject.GetComponent<Rigidbody>().detectCollisions = true;
        //player adopts same velocity as the tire
        playerGO.GetComponent<Rigidbody>().velocity = rb.velocity;
        // Doubling makes the throw, so a tire moving at 3 m/s sends the player off at 6 m/s.
        playerGO.GetComponent<Rigidbody>().velocity *= 2f;
        //push the player upward on dismount
        playerGO.GetComponent<Rigidbody>().AddForce( (Vector3.up * dismJumpVel) );

        //disable rush controller
        playerGO.GetComponent<RushController>().enabled = false;

        // Starts the one-second window in which EnableSwinging ignores the trigger.
        justDismounted = true;

        playerIsSwinging = false;
        // RushController stays off until the component added here finds ground under the player
        // that isn't named TireSwing and removes itself.
        playerGO.AddComponent<TireSwingLandingReenabler>();
    }

    void Update()
    {
        if(justDismounted)
        {
            justDismountedTimer += Time.deltaTime;

            // The timer counts only while the flag is set and resets to 0, so each dismount gets a
            // fresh second.
            if(justDismountedTimer > 1f)
            {
                justDismountedTimer = 0f;
                justDismounted = false;
            }
        }


        if(playerIsSwinging)
        {
            float v = Input.GetAxis("Vertical");

            // The push follows the forward direction of the player's first child. GetAxis returns
            // -1 to 1, so the force is at most forMult.
            Vector3 moveDir = playerGO.transform.GetChild(0).transform.forward;

            rb.AddForce(moveDir * v * forMult);

            if(Input.GetButtonDown("Jump"))
            {
                ExitSwing();
            }
        }
    }
}
