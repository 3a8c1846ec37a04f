/*
 * Moves a cursor object to where the mouse ray meets the road layer and tells its CutoutGrow child
 * to show or hide a cutout depending on whether the same ray meets an obscuring layer.
 */
using UnityEngine;

public class CursorPointer : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CursorPrefab;


    private GameObject m_Cursor;

    private CutoutGrow m_Cutout;

    private Camera m_Camera;

    private Mesh road;

    [SerializeField]
    private LayerMask m_RoadLM;

    [SerializeField]
    private LayerMask m_Obscurer;

    [SerializeField]
    private LayerMask m_Everything;

    void OnEnable()
    {
        m_Camera = GetComponent<Camera>();

        // The cursor is made once and kept across disable and re-enable.
        if (m_Cursor == null)
        {
            m_Cursor = Instantiate(m_CursorPrefab);
        }

        m_Cutout = m_Cursor.GetComponentInChildren<CutoutGrow>();
    }

    // Update is called once per frame
    void Update()
    {
        // Find world point of road
        RaycastHit hit;
        // If the ray misses the road, the cursor stays where it was.
        if (Physics.Raycast(m_Camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, m_RoadLM))
        {
            m_Cursor.transform.position = hit.point;
        }

        RaycastHit hit1;
        // When this ray hits nothing on m_Everything, the cutout keeps its last state.
        if (Physics.Raycast(m_Camera.ScreenPointToRay(Input.mousePosition), out hit1, Mathf.Infinity, m_Everything))
        {
            // Determine if road point is obscured
            RaycastHit hit2;
            if (Physics.Raycast(m_Camera.ScreenPointToRay(Input.mousePosition), out hit2, Mathf.Infinity, m_Obscurer))
            {
                m_Cutout.SetCutout(true);
            }
            else
            {
                m_Cutout.SetCutout(false);
            }
        }
    }
}
