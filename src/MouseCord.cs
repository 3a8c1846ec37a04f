/*
 * Draws a cord as a LineRenderer whose first point follows endPos and whose later points are
 * dragged sideways behind it.
 */
using UnityEngine;

public class MouseCord : MonoBehaviour
{
	LineRenderer cordLine;
	public Transform endPos;

	public float pullThreshold;

    void Awake()
    {
		cordLine = GetComponent<LineRenderer>();
		cordLine.SetPosition(0, transform.position);
		cordLine.SetPosition(2, endPos.position);

		float dist = Vector3.Distance(transform.position, endPos.position);

		// Points are spread along +z from endPos, spaced by the distance divided by the point
		// count. For example, 2 units and 4 points give offsets 0, 0.5, 1 and 1.5, each jittered
		// by up to 0.01 in x.
		float posBetweenPoints = dist / cordLine.positionCount;
		Vector3 distMult = new Vector3(0, 0, posBetweenPoints);

		int i;
		for(i = 0; i <= cordLine.positionCount - 1; i ++){
			cordLine.SetPosition(i, endPos.position + distMult * i);
			cordLine.SetPosition(i, cordLine.GetPosition(i) + Vector3.left * Random.Range(-0.01f, 0.01f));
		}
    }

    // Update is called once per frame
    void Update()
    {
    	cordLine.SetPosition(0, endPos.position);

    	int i;
    	// Working forward, each point's x is kept within pullThreshold of the previous point. For
    	// example, with a threshold of 0.1, a previous x of 1.0 and a current x of 0.8, the
    	// current x becomes 0.9, so a move at the front pulls the rest of the cord along.
    	for(i = 1; i <= cordLine.positionCount - 1; i ++){
    		Vector3 prevPos = cordLine.GetPosition(i - 1);
    		Vector3 curPos = cordLine.GetPosition(i);

    		//check to see if we're out of potential bounds
    		if(curPos.x > prevPos.x + pullThreshold){ //right threshold
    			Vector3 resetPos = curPos;
    			resetPos.x = prevPos.x + pullThreshold;
    			cordLine.SetPosition(i, resetPos);
    		}

    		if(curPos.x < prevPos.x - pullThreshold){ //left threshold
				Vector3 resetPos = curPos;
    			resetPos.x = prevPos.x - pullThreshold;
    			cordLine.SetPosition(i, resetPos);
    		}

    	}
    }
}
