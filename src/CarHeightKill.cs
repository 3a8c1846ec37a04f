/*
 * Once the object falls below heightKill, it is either reset to its Awake position and rotation
 * with all motion cleared, or destroyed.
 */
using UnityEngine;

public class CarHeightKill : MonoBehaviour
{
    public float heightKill;
    public bool respawnAtStart;

    Vector3 startPos;
    Quaternion startRot;

    void Awake(){
        startPos=transform.position;
        startRot=transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < heightKill){
            if(respawnAtStart){
                transform.position=startPos;
                transform.rotation=startRot;
                // Velocities are zeroed so the car does not keep its fall speed after being moved
                // back.
                GetComponent<Rigidbody>().velocity=Vector3.zero;
                GetComponent<Rigidbody>().angularVelocity=Vector3.zero;
                
            }else{
                Destroy(gameObject);
            }
        }
    }
}
