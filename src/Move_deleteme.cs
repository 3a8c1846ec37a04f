/*
 * Slides the object left in its own local space at moveSpeed units per second. It snaps back to
 * its Awake position whenever it is re-enabled.
 */
using UnityEngine;

public class Move_deleteme : MonoBehaviour
{
    public float moveSpeed;
    Vector3 pos;

    void Awake()
    {
        pos = transform.position;
    }

    void OnEnable()
    {
        transform.position = pos;
    }

    void Update()
    {
        transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
    }
}
