/*
 * Holds movement and turning speeds and three reference transforms; its Update does nothing.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    public float moveSpeed;
    public float turnSpeed;

    public Transform frontR;
    public Transform leftR;
    public Transform rightR;

    void Update()
    {
        
    }
}
