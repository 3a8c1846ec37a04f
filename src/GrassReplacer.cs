/*
 * Regrows grass under this object: once it has no children, it waits timeUntilReplace seconds,
 * then spawns grassGO as a child at its local origin.
 */
using UnityEngine;

public class GrassReplacer : MonoBehaviour
{
    public GameObject grassGO;
    public float timeUntilReplace;
    private float timeSinceDestroyed;

    void Update()
    {
        if(transform.childCount == 0)
        {
            // Time only builds up while no child exists.
            timeSinceDestroyed += Time.deltaTime;

            if(timeSinceDestroyed >= timeUntilReplace)
            {
                GameObject grass = Instantiate(grassGO);
                grass.transform.parent = transform;
                grass.transform.localPosition = Vector3.zero;
                grass.transform.localEulerAngles = Vector3.zero;
                timeSinceDestroyed = 0;
            }
        }
    }
}
