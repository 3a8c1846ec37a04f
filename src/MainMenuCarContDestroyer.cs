/*
 * Adds each frame's duration to timer.
 */
using UnityEngine;

public class MainMenuCarContDestroyer : MonoBehaviour
{
	float timer;

	void Update(){
		timer += Time.deltaTime;
	}

}
