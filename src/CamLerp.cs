/*
 * Slides the object from pos1Tr's to pos2Tr's position over totalTime seconds, using positions
 * read once in Awake so later marker moves are ignored.
 */
using UnityEngine;

public class CamLerp : MonoBehaviour
{
    public Transform pos1Tr, pos2Tr;
    Vector3 pos1, pos2;

    float time;
    public float totalTime;

    void Awake()
    {
        pos1 = pos1Tr.position;
        pos2 = pos2Tr.position;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        float percent = time / totalTime;

        // Lerp clamps percent to 1, so the object stops at pos2 once time passes totalTime.
        Vector3 lerpp = Vector3.Lerp(pos1, pos2, percent);
        transform.position = lerpp;
    }
}
