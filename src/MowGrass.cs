/*
 * Destroys any object tagged GrassPlane that enters the trigger of this object.
 */
using UnityEngine;

public class MowGrass : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "GrassPlane")
        {
            Destroy(other.gameObject);
        }

    }
}
