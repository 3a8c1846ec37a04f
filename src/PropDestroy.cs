/*
 * Start and Update are both empty, so attaching this component changes nothing.
 */
using UnityEngine;

public class PropDestroy : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
