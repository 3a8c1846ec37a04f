/*
 * Draws the outline of the ground triangle under the mouse. Each frame it casts a ray from this
 * object's camera against the Ground layer and logs the name of the object hit. For mesh colliders
 * that have a mesh, it looks up the hit triangle's three corners and draws its edges in world
 * space in the Scene view.
 */
using UnityEngine;

public class ExampleScript : MonoBehaviour
{
    Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();
    }

    void Update()
    {
        LayerMask layerMask = LayerMask.GetMask("Ground");
        Ray mRay = cam.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        if (Physics.Raycast(mRay, out hit, 999f, layerMask))
        {
            print(hit.transform.name);

            MeshCollider meshCollider = hit.collider as MeshCollider;
            // Other collider types and colliders without a mesh give no triangle data, so the
            // frame stops after logging the name.
            if (meshCollider == null || meshCollider.sharedMesh == null)
                return;

            Mesh mesh = meshCollider.sharedMesh;
            Vector3[] vertices = mesh.vertices;
            int[] triangles = mesh.triangles;

            // Triangle n uses entries 3n, 3n+1 and 3n+2 of the index array, so triangle 4 reads
            // entries 12 to 14.
            Vector3 p0 = vertices[triangles[hit.triangleIndex * 3 + 0]];
            Vector3 p1 = vertices[triangles[hit.triangleIndex * 3 + 1]];
            Vector3 p2 = vertices[triangles[hit.triangleIndex * 3 + 2]];

            Transform hitTransform = hit.collider.transform;
            // Mesh vertices are stored in the collider's local space, so they are converted to
            // world space before drawing.
            p0 = hitTransform.TransformPoint(p0);
            p1 = hitTransform.TransformPoint(p1);
            p2 = hitTransform.TransformPoint(p2);

            Debug.DrawLine(p0, p1);
            Debug.DrawLine(p1, p2);
            Debug.DrawLine(p2, p0);
        }
    }
}
