/*
 * At Start, spawns a trailer at spawnPos with this object's rotation, hinges it to this rigidbody
 * and copies this body's velocity, so both move together from the first frame.
 */
using UnityEngine;

public class SemiSpawner : MonoBehaviour
{
    public GameObject trailer;
    public Transform spawnPos;

    public Vector3 posOffset;
    public Vector3 rotOffset;

    // Start is called before the first frame update
    void Start()
    {
        GameObject newTrailer = Instantiate(trailer);
        newTrailer.transform.eulerAngles = transform.eulerAngles;
        newTrailer.transform.position = spawnPos.position;
        newTrailer.GetComponent<HingeJoint>().connectedBody = GetComponent<Rigidbody>();
        Vector3 vel = GetComponent<Rigidbody>().velocity;
        newTrailer.GetComponent<Rigidbody>().velocity = vel;
    }
}
