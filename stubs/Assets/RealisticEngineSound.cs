// Stand-in for the Realistic Engine Sound asset: the two values that the game's scripts set.
using UnityEngine;

public class RealisticEngineSound : MonoBehaviour
{
    public float masterVolume = 1;
    public float engineCurrentRPM;
}
