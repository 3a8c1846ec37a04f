/*
 * Draws a trail by adding this object's position to its LineRenderer every timeUntil seconds;
 * earlier points stay, so the line keeps growing.
 */
using UnityEngine;

public class TireTrack : MonoBehaviour
{
	LineRenderer line;

    public float timeUntil;
    private float timeSince;

    void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

	void AddPoint()
	{
		line.positionCount++;
		line.SetPosition(line.positionCount - 1, transform.position);
	}

    void Update()
    {
        timeSince += Time.deltaTime;
        if(timeSince >= timeUntil)
        {
            AddPoint();
            timeSince = 0;
        }
    }
}
