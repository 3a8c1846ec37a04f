using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
	public float secondsUntilDestroy;
	
	float timeSinceBorn;

    // Update is called once per frame
	void Update() {
		timeSinceBorn += Time.deltaTime;
		// Time is scaled, so pausing with timeScale 0 also pauses this countdown.
		if(timeSinceBorn >= secondsUntilDestroy) {
			Destroy(gameObject);
		}
	}
}
