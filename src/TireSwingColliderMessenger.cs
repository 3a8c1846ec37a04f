/*
 * Passes every trigger entry on to the linked TireSwing. isLeft chooses which seat offset the
 * player gets.
 */
using UnityEngine;

public class TireSwingColliderMessenger : MonoBehaviour
{
    public TireSwing tSwing;

    public bool isLeft;

    void OnTriggerEnter(Collider other)
    {
        tSwing.EnableSwinging(other, isLeft);
    }
}
