/*
 * Spins a toolbar button's on and off models and swaps its sphere material on hover. Each frame a
 * ray from the mouse against the Toolbar layer decides hover: hitting this object speeds the spin,
 * and hitting anything else or nothing lets it decay. A left click on this object, or toggleKey,
 * flips IsOn and shows the matching model for other scripts to read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Button_Toolbar : MonoBehaviour
{
    private bool isToggledOn;
    public bool IsOn
    {
        get { return isToggledOn; }
    }

    public KeyCode toggleKey;

    public GameObject togOnGO;
    public GameObject togOffGO;

    private bool isHovering;
    private float rotVel;
    public float rotAccel;
    public float rotDrag;
    public float minVelJump;

    public MeshRenderer sphereMeshRend;
    public Material white;
    public Material white_bright;
    public Material sphere_flashcolor;

    private void Toggle()
    {
        isToggledOn = !isToggledOn;

        if (isToggledOn)
        {
            togOnGO.SetActive(true);
            togOffGO.SetActive(false);
        }

        if (!isToggledOn)
        {
            togOnGO.SetActive(false);
            togOffGO.SetActive(true);
        }
    }

    IEnumerator SphereClickVisuals()
    {
        yield return null;
    }

    void Update()
    {
        //Moves GO
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hit, 999, LayerMask.GetMask("Toolbar")))
        {
            isHovering = true;
            if(hit.transform.gameObject == gameObject)
            {
                
                // Raising the speed to minVelJump gives an instant kick before acceleration: with
                // minVelJump 90 and rotAccel 5, the first hovered frame gives 95.
                if(rotVel < minVelJump)
                {
                    rotVel = minVelJump;
                }
                rotVel += rotAccel;
                if(sphereMeshRend.sharedMaterial != white_bright)
                {
                    sphereMeshRend.material = white_bright;
                }
            }
            else
            {
                
                // Drag multiplies once per frame, so a value below one decays the spin: 100 with
                // drag 0.9 falls to 81 after two frames.
                rotVel *= rotDrag;

                if(sphereMeshRend.sharedMaterial != white)
                {
                    sphereMeshRend.material = white;
                }
            }
        }
        else
        {
            rotVel *= rotDrag;

            if(sphereMeshRend.sharedMaterial != white)
            {
                sphereMeshRend.material = white;
            }
        }


        // Both models turn by the same amount, so the one shown after a toggle has the same angle.
        togOnGO.transform.Rotate(Vector3.up, rotVel * Time.deltaTime);
        togOffGO.transform.Rotate(Vector3.up, rotVel * Time.deltaTime);

        //Toggle
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // The ray is cast again because the hover hit may be another toolbar object, and only
            // a hit on this one toggles.
            if (Physics.Raycast(ray, out hit, 999, LayerMask.GetMask("Toolbar")) && hit.transform.gameObject == gameObject)
            {
                Toggle();
                StartCoroutine(SphereClickVisuals());
            }
        }
        else if(Input.GetKeyDown(toggleKey))
        {
            // Being in the else branch, the key is ignored on any frame the left button is
            // pressed.
            Toggle();
        }
    }
}
