/*
 * Shows whether anything lies straight below this object. Each frame an unlimited downward ray on
 * any layer picks matGood or matBad and sets the public isGrounded.
 */
using UnityEngine;

public class SurveyorDeployGroundCheck : MonoBehaviour
{
    private MeshRenderer myMesh;

    public Material matGood;
    public Material matBad;

    public bool isGrounded;
    void Awake()
    {
        myMesh = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        Ray ray = new Ray(transform.position, -transform.up);

        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            myMesh.material = matGood;
            isGrounded = true;
        }
        else
        {
            myMesh.material = matBad;
            isGrounded = false;
        }
    }
}
