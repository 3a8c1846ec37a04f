/*
 * Declares a private two-value enum for closed and open, and an Update method with an empty body.
 */
using UnityEngine;
using JTools;

public class PerusingZine : MonoBehaviour
{
    enum zineState { closed, open };

    void Update()
    {
    }
}
