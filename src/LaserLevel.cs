/*
 * Each frame moves this object to where the mouse ray hits the Ground layer within 999 units. On a
 * miss the object stays where it is.
 */
using UnityEngine;

public class LaserLevel : MonoBehaviour
{
    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        LayerMask topMask = LayerMask.GetMask("Ground");
        if (Physics.Raycast(ray, out hit, 999f, topMask))
        {
            transform.position = hit.point;
        }
    }
}
