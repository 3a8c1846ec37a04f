/*
 * Once the object falls below heightKill, it moves to spawnPoint's position and rotation, and its
 * rigidbody's linear and angular velocities are zeroed.
 */
using UnityEngine;

public class SurveyorRespawn : MonoBehaviour
{
    public Transform spawnPoint;
    public float heightKill;
    void Update()
    {
        if(transform.position.y < heightKill)
        {
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }
}
