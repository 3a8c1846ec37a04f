// Stand-in for the first-person controller asset: the fields that the game's scripts set.
using UnityEngine;

namespace JTools
{
    public class RushController : MonoBehaviour
    {
        public bool lockCamera;
        public bool lockMovement;
        public float moveSpeed;
        public Vector3 movement;
    }
}
