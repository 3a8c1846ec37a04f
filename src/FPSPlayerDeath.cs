/*
 * Kills the player when a Car-tagged body hits it at killSpeed or faster, then plays a random
 * death clip and shows deadScreen. Die stops the RushController and the rigidbody, lifts the body
 * by deadHeight and rolls it 90 degrees. Update then pins it to that spot every frame.
 */
using UnityEngine;
using JTools;

public class FPSPlayerDeath : MonoBehaviour
{
    private RushController rCon;
    private bool isDead = false;
    public GameObject deadScreen;

    public AudioSource source;

    public AudioClip[] deadClips;

    void Awake()
    {
        rCon = GetComponent<RushController>();
    }

    private Vector3 pos;
    public float deadHeight;

    public float killSpeed;
    void OnCollisionEnter(Collision collision)
    {
        if(!isDead)
        {
            if (collision.transform.tag == "Car")
            {
                //Die if car is going at a certain speed
                if (collision.rigidbody.velocity.magnitude >= killSpeed)
                {
                    Die();
                }
            }
        }
    }

    void Die()
    {
        source.clip = deadClips[Random.Range(0, deadClips.Length)];
        source.Play();

        deadScreen.SetActive(true);
        isDead = true;
        rCon.lockMovement = true;
        rCon.lockCamera = true;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        rCon.movement = Vector3.zero;
        rCon.moveSpeed = 0;
        rCon.enabled = false;

        transform.Translate(Vector3.up * deadHeight);
        transform.Rotate(Vector3.forward, 90);

        // Saved after the lift and roll, so Update holds the body in its fallen pose.
        pos = transform.position;
    }

    void Update()
    {
        if(isDead)
        {
            transform.position = pos;
        }
    }
}
