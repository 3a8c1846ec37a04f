/*
 * Turns the object around its own up axis at speed degrees per second.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed;
    void Update()
    {
        transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
}
