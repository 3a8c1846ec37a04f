/*
 * Fades engine volume up by engDelta per second until it reaches engMax.
 */
using UnityEngine;

public class CarSounds : MonoBehaviour
{
    public AudioSource engineSource;
    public float engDelta, engMax;


    void Update()
    {
        if(engineSource.volume<engMax){
            engineSource.volume+=engDelta*Time.deltaTime;
        }
    }
}
