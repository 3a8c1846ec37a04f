/*
 * Mutes the engine sound shortly after start, sets its RPM once from the rigidbody's speed, and
 * then fades the volume back up to its starting level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarEngineController : MonoBehaviour
{
    Rigidbody rb;
    RealisticEngineSound rs;

    public float multiplier;
    float maxVol;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rs = GetComponent<RealisticEngineSound>();

        StartCoroutine(SetEngine());

        // This reads the volume in Awake, before the coroutine's 0.05 s wait ends and zeroes it,
        // so maxVol holds the original level.
        maxVol = rs.masterVolume;
    }

    IEnumerator SetEngine()
    {
        yield return new WaitForSeconds(0.05f);
        //set engine master volume to 0
        rs.masterVolume = 0;
        rs.engineCurrentRPM = rb.velocity.magnitude * multiplier;
    }

    void Update()
    {
        if(rs.masterVolume < maxVol)
        {
            // At 0.001 per frame, a maxVol of 1 takes 1000 frames to come back.
            rs.masterVolume += 0.001f;
        }
    }
}
