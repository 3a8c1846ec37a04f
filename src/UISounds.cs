/*
 * Holds the audio source and the clips HandController plays when a node is selected, a locked node
 * is clicked, or a node is deselected.
 */
using UnityEngine;

public class UISounds : MonoBehaviour
{
	public AudioSource source;
	public AudioClip selectNode;
	public AudioClip selectLockedNode;
	public AudioClip deselectNode;
}
