/*
 * Plays a random impact clip chosen by collision speed, sorted into big, medium and small tiers by
 * the three thresholds, and logs collision counts.
 */
using UnityEngine;

public class CarImpactSounds : MonoBehaviour
{
    public AudioSource engineSound, source;

    public AudioClip[] smallHits, mediumHits,bigHits;

    public float smallHitThres, medHitThres, bigHitThres;

    private int colCount;

    void OnCollisionEnter(Collision collision)
    {
        colCount++;
        print ("col count = "+colCount);
        // the first collision doesn't trigger sound
        // 60% chance to play on each collision
        if(colCount>1 && UnityEngine.Random.Range(0,10)>3){
            // time becomes the fraction of the current clip already played; it stays 0 when
            // nothing is playing.
            float time = 0;
            if(source.isPlaying){
                float clipLength = source.clip.length;
                time = source.time / clipLength;
            }

            // A new sound is considered only when nothing plays or over 10% of the clip has
            // passed: for a 2 s clip at 0.3 s the fraction is 0.15, so it passes.
            if((!source.isPlaying)|| time >.1f){
                if(collision.relativeVelocity.magnitude>bigHitThres){
                    // Big and medium hits never interrupt a playing clip, so past the 10% mark
                    // they stay silent until it ends.
                    if(!source.isPlaying){
                        source.clip = bigHits[UnityEngine.Random.Range(0,bigHits.Length)];
                        source.Play();
                        print ("BIG impact sound");
                        print ("impact count = "+colCount);
                        return;
                    }

                }else if(collision.relativeVelocity.magnitude>medHitThres){
                    if(!source.isPlaying){
                        source.clip = mediumHits[UnityEngine.Random.Range(0,mediumHits.Length)];
                        source.Play();
                        print ("MEDIUM impact sound");
                        print ("impact count = "+colCount);
                        return;
                    }

                }else{
                    // Small hits play even over a clip past 10%, replacing it; speeds at or below
                    // smallHitThres play nothing.
                    if(collision.relativeVelocity.magnitude>smallHitThres){
                        source.clip=smallHits[UnityEngine.Random.Range(0,smallHits.Length)];
                        source.Play();
                        print ("SMALLLLLL impact sound");
                        print ("impact count = "+colCount);
                    }
                }
            }
        }


    }

    void Update(){

    }


}
