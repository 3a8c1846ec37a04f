/*
 * When an object tagged Car collides with or enters the trigger of this object, the object tips by
 * a random angle around its x and z axes. Every frame it then eases back toward the rotation it
 * had at Awake.
 */
using System;
using UnityEngine;

public class BumpByCar : MonoBehaviour
{
    Quaternion startRot;
    public float rotMax = 5f;

    void Awake()
    {
        startRot = transform.rotation;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Car")
        {
            Vector3 temp = transform.eulerAngles;
            temp.x += UnityEngine.Random.Range(-rotMax, rotMax);
            temp.z += UnityEngine.Random.Range(-rotMax, rotMax);
            transform.eulerAngles = temp;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Car")
        {
            Vector3 temp = transform.eulerAngles;
            temp.x += UnityEngine.Random.Range(-rotMax, rotMax);
            temp.z += UnityEngine.Random.Range(-rotMax, rotMax);
            transform.eulerAngles = temp;
        }
    }

    void Update()
    {
        // Each frame covers 5% of the remaining rotation, so the return is fast at first and then
        // slows, and its speed depends on frame rate.
        transform.rotation = Quaternion.Slerp(transform.rotation, startRot, 0.05f);
    }
}
