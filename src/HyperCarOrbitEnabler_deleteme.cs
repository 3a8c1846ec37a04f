/*
 * Pressing K deactivates every object in toDisable and then activates every object in toEnable. An
 * object in both lists ends up active because enabling runs second.
 */
using UnityEngine;

public class HyperCarOrbitEnabler_deleteme : MonoBehaviour
{
    public GameObject[] toDisable;
    public GameObject[] toEnable;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            foreach(GameObject g in toDisable)
            {
                g.SetActive(false);
            }

            foreach(GameObject g in toEnable)
            {
                g.SetActive(true);
            }
        }
    }
}
