using UnityEngine;
using JTools;

/// <summary>
/// Added on dismount; turns RushController back on and removes itself once a short downward ray
/// hits anything not named "TireSwing".
/// </summary>
public class TireSwingLandingReenabler : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        //super basic raycast to see if the player has landed
        RaycastHit hit;
        Ray ray = new Ray(transform.position, Vector3.down);
        // 0.1 m reach from the object's origin, so the origin must sit close to its feet.
        if (Physics.Raycast(ray, out hit, 0.1f))
        {
            if (hit.transform.name != "TireSwing")
            {
                GetComponent<RushController>().enabled = true;
                Destroy(this);
            }
        }
    }
}
