/*
 * Pressing C over a car on the Car layer turns off the main camera and enables the camera on the
 * car's first child. Once that car object is gone, the main camera is turned back on.
 */
using UnityEngine;

public class FirstPersonCarView : MonoBehaviour {
	public Camera orbitCam;
    GameObject enabledCar;
	// Start is called before the first frame update
	void Start()
    {
        // Replaces any camera set in the Inspector with the main camera.
        orbitCam = Camera.main;
    }


    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.C)) {
			Ray mRay = orbitCam.ScreenPointToRay(Input.mousePosition);
            LayerMask layerMask = LayerMask.GetMask("Car");
			RaycastHit hit;
			if (Physics.Raycast(mRay, out hit, 999f, layerMask )) {
                
				orbitCam.enabled = false;
				hit.transform.GetChild(0).GetComponent<Camera>().enabled=true;
				enabledCar = hit.transform.gameObject;

			}
       

        }

        // Unity's null check is also true once the car has been destroyed, and that brings back
        // the main view.
        if (enabledCar==null && orbitCam.enabled==false)
        {
            orbitCam.enabled = true;
        }
    }
}
