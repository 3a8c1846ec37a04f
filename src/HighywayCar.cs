/*
 * Moves an object along its local forward direction at moveSpeed once startWait seconds have
 * passed. When its world coordinate on the chosen axis passes endPos, it teleports back to its
 * starting world position. isReverse flips the test to less-than-or-equal, for objects travelling
 * toward lower values. The chosen axis only selects which coordinate is checked, and movement is
 * always along the object's forward direction.
 */
using UnityEngine;

public class HighywayCar : MonoBehaviour
{
    public float startWait;
    public float moveSpeed;
    public bool isReverse;
    public float endPos;
    public enum axis { x, y, z };
    public axis myAxis;
    Vector3 startPos;
    float waitTime;





    // Start is called before the first frame update
    void Awake()
    {
        // Records the spawn point before any movement, so each reset returns to it.
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts frame time until startWait has passed, with no movement during the wait. The wait
        // is not repeated after a reset.
        if (waitTime < startWait)
        {
            waitTime += Time.deltaTime;
            return;
        }



        if (myAxis == axis.z)
        {
            if (!isReverse)
            {
                // With endPos 100 and isReverse false, the object resets on the first frame its z
                // is 100 or more.
                if (transform.position.z >= endPos)
                {
                    transform.position = startPos;
                }
            }
            else
            {
                if (isReverse && transform.position.z <= endPos)
                {
                    transform.position = startPos;
                }
            }
        }

        if (myAxis == axis.x)
        {
            if (!isReverse)
            {
                if (transform.position.x >= endPos)
                {
                    transform.position = startPos;
                }
            }
            else
            {
                if (isReverse && transform.position.x <= endPos)
                {
                    transform.position = startPos;
                }
            }
        }

        if (myAxis == axis.y)
        {
            if (!isReverse)
            {
                if (transform.position.y >= endPos)
                {
                    transform.position = startPos;
                }
            }
            else
            {
                if (isReverse && transform.position.y <= endPos)
                {
                    transform.position = startPos;
                }
            }
        }

        // This runs after the check, so on a reset frame the object moves one step from startPos
        // straight away.
        transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
    }
}
