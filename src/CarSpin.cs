using UnityEngine;

/// <summary>
/// Spins around world up at turnSpeed degrees per second.
/// </summary>
public class CarSpin : MonoBehaviour
{
	public float turnSpeed;
    // Update is called once per frame
    void Update()
    {
    	transform.Rotate(Vector3.up, turnSpeed * Time.deltaTime);
    }
}
