/*
 * Sculpts the ground mesh under the mouse: the left button raises, and the right button lowers,
 * the vertices near where the ray hits the Ground layer. Edits go into modifiedVerts. Every frame,
 * RecalculateMesh writes them to the mesh, gives the mesh to the MeshCollider and rebuilds the
 * normals.
 */
using UnityEngine;

public class PlayerSecondAttempt : MonoBehaviour
{
    [Range(.01f, 5f)]
    public float radius = 2f;
    [Range(0f, 5f)]
    public float deformationStrength = 2f;

    public MeshFilter ground;
    Mesh mesh;
    Vector3[] verticies;
    Vector3[] modifiedVerts;
    // Start is called before the first frame update
    void Start()
    {
        mesh = ground.GetComponent<MeshFilter>().mesh;
        verticies = mesh.vertices;
        modifiedVerts = mesh.vertices;
    }

    void RecalculateMesh()
    {
        mesh.vertices = modifiedVerts;
        ground.GetComponent<MeshCollider>().sharedMesh = mesh;
        mesh.RecalculateNormals();
    }

    // Update is called once per frame
    void Update()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity, LayerMask.GetMask("Ground")))
        {
            //Raise or lower verts near hit.point
            for (int i = 0; i < modifiedVerts.Length; i++)
            {
                var v = ground.transform.TransformPoint(modifiedVerts[i]) - hit.point;
                // The step shrinks with the hit's distance from the world origin: strength 2 at
                // (3,0,4) gives 2/26, about 0.077.
                float step = deformationStrength / (1 + hit.point.sqrMagnitude);
                // The squared distance is compared with radius itself, so a radius of 4 reaches
                // vertices within 2 units.
                if (v.sqrMagnitude < radius)
                {
                    if (Input.GetMouseButton(0))
                    {
                        modifiedVerts[i] = modifiedVerts[i] + Vector3.up * step;
                    }
                    else if (Input.GetMouseButton(1))
                    {
                        modifiedVerts[i] = modifiedVerts[i] + Vector3.down * step;
                    }

                }

            }
        }
        RecalculateMesh();
    }
}
