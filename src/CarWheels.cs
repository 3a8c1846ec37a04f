/*
 * Keeps a wheel on the surface. Each frame it casts a ray from rayNull along rayNull's forward
 * axis and snaps the wheel to the hit point, or otherwise eases it back toward its starting local
 * position.
 */
using UnityEngine;

public class CarWheels : MonoBehaviour
{
    public Transform rayNull;
    public float rayDistance;
    public float returnSpeed = 0.1f;
    public bool isTurn;
    public Rigidbody rb;
    public CarTorqueEvtenix carTor;

    private Vector3 startPos;

    void Awake()
    {
        startPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        Ray ray = new Ray(rayNull.position, rayNull.forward);

        if (Physics.Raycast(ray, out hit, rayDistance))
        {
            transform.position = hit.point;
        }
        else
        {
            // Each frame the wheel moves a returnSpeed fraction of the remaining gap. With 0.1 it
            // covers a tenth of the distance per frame, so the return speed depends on frame rate.
            transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, returnSpeed);
        }

        
    }
}
