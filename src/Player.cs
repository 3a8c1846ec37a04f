/*
 * Lets the player sculpt the Ground mesh. Each frame it collects the vertices in front of the main
 * camera, finds the one nearest the mouse in screen space and parks cursorSphere on it. A left
 * click raises and a right click lowers that vertex together with every vertex at the same
 * position. The step grows by bigRaiseMultiplier while Shift is held or the big-raise toolbar
 * button is on. Clicks that come soon after the last edit, with little mouse movement, reuse the
 * last vertex set. Edits are skipped while paused, while the shoot tool is on, during surveyor
 * deployment, or over buttons, cars or the toolbar.
 */
using System.Collections.Generic;
using UnityEngine;
using JTools;

public class Player : MonoBehaviour
{
    public Transform cursorSphere;
    public Transform cursorSphere2;
    public MeshFilter ground;

    int lastSelVert = 0;
    int secLastSelVert = 0;
    bool isRaising = true;
    public float raiseAmount;
    public float lowerAmount;
    public float bigRaiseMultiplier;
    /// <summary>
    /// isBig picks the multiplier. It is true when Shift is held (isBigPress) or the toolbar toggle
    /// is on.
    /// </summary>
    bool isBig;
    bool isBigPress;
    bool isBigTog;

    public bool narrationDone = false;

    List<GameObject> cubes = new List<GameObject>();

    /// <summary>
    /// Indices changed by the last edit, which the next edit reuses while the timing and distance
    /// limits in MoveVerts hold. Null until the first edit.
    /// </summary>
    int[] lastVerts;
    public float moveLastVertsThreshold;
    /// <summary>
    /// Seconds since the last edit. MoveVerts resets it to 0, and it only advances while the game
    /// is unpaused.
    /// </summary>
    float timeSinceLastMove;

    Vector3 lastCursorPos;
    public float cursorUnlockThreshold; //if you move the cursor far enough, we stop using smooth edge nav
    /// <summary>
    /// Pixel distance the mouse has moved since the last edit, refreshed each unpaused frame before
    /// a click can read it.
    /// </summary>
    float savedCursorDelta;

    PauseController pauseScript;
    Button_Toolbar butBigRaise;
    Button_Toolbar butShoot;
    SurveyorDeploy depScript;

    public GameObject cubePrefab;
    public Material inMat;
    public Material outMat;

    public GameObject rCon;

    void Awake()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        ground = GameObject.Find("Ground").GetComponent<MeshFilter>();
        pauseScript = GameObject.Find("PauseController").GetComponent<PauseController>();
        butBigRaise = GameObject.Find("ToolButton_ToggleBigRaise").GetComponent<Button_Toolbar>();
        butShoot = GameObject.Find("ToolButton_WrenchOrShoot").GetComponent<Button_Toolbar>();
        depScript = GameObject.Find("ToolButton_DeploySurveyor").GetComponent<SurveyorDeploy>();
    }

    List<int> allVertsInFront = new List<int>();
    bool everyVertIsBehind = false;
    /// <summary>
    /// Rebuilds the list from scratch with every vertex whose camera-space z is 0 or more, that is,
    /// not behind the main camera. everyVertIsBehind stays true only when no vertex qualifies.
    /// Update calls this first each frame, paused or not, so later lookups in the frame see the
    /// current camera.
    /// </summary>
    void UpdateAllVertsInFront()
    {
        allVertsInFront.Clear();
        Mesh mesh = ground.GetComponent<MeshFilter>().mesh;

        everyVertIsBehind = true;
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            Vector3 localVert = mesh.vertices[i];
            Vector3 globalVert = ground.transform.TransformPoint(localVert);

            Vector3 cameraRelativeVert = Camera.main.transform.InverseTransformPoint(globalVert);
            if (cameraRelativeVert.z >= 0)
            {
                allVertsInFront.Add(i);
                everyVertIsBehind = false;
            }
        }
    }


    /// <summary>
    /// Returns the in-front vertex whose screen position lies closest to the mouse. Squared pixel
    /// distances are compared, since only their order matters. Vertices behind the camera are
    /// skipped because their projected screen positions are mirrored and would give false matches.
    /// If allVertsInFront is empty, nothing is picked and 0 is returned.
    /// </summary>
    int ReturnNearestVertex()
    {
        int whichOne = 0;
        Mesh mesh = ground.GetComponent<MeshFilter>().mesh;

        float cDist = Mathf.Infinity;

        for (int i = 0; i < mesh.vertexCount; i++) //just evaluates all the verts on the mesh
        {
            if (allVertsInFront.Contains(i))
            {
                var currentVertex = mesh.vertices[i];

                //stuff here to convert this vertex into a global position
                Vector2 mousePosition = Input.mousePosition;
                // Assigning the Vector3 from WorldToScreenPoint to a Vector2 drops the depth and
                // keeps the pixel x and y.
                Vector2 simpleCurrentVertex = Camera.main.WorldToScreenPoint(ground.transform.TransformPoint(currentVertex));

                Vector2 delta = mousePosition - simpleCurrentVertex;
                float dist = delta.sqrMagnitude;

                if (dist < cDist)
                {
                    cDist = dist;
                    whichOne = i;
                }
            }
        }

        return whichOne;
    }

    /// <summary>
    /// Collects every vertex within 0.1 local units of the nearest one, always including that
    /// vertex itself. The squared distance is compared with 0.01: a vertex 0.05 away (0.0025)
    /// counts, one 0.2 away (0.04) does not. This catches the separate copies a mesh keeps at one
    /// corner, so they move together.
    /// </summary>
    List<int> GetAllNearVerts()
    {
        List<int> returnValues = new List<int>();

        int whichOne = ReturnNearestVertex();
        Mesh mesh = ground.GetComponent<MeshFilter>().mesh;
        float sensitivity = 0.01f;

        for (int i = 0; i < mesh.vertexCount; i++)
        {
            var baseVertex = mesh.vertices[whichOne];
            var currentVertex = mesh.vertices[i];

            if ((baseVertex - currentVertex).sqrMagnitude < sensitivity)
            {
                returnValues.Add(i);
            }
        }

        return returnValues;
    }

    /// <summary>
    /// Applies one raise or lower step. The step is raiseAmount up or lowerAmount down, multiplied
    /// by bigRaiseMultiplier when isBig is set; raiseAmount 0.5 with multiplier 3 gives 1.5. The
    /// whole vertex array is written back, the MeshCollider is given the mesh again so raycasts see
    /// the new shape, normals are recalculated and LevelScoring recounts the spend. Nothing happens
    /// when no vertex is in front of the camera.
    /// </summary>
    void MoveVerts(bool moveUp)
    {
        print("GROUND HAS BEEN MODIFIED!");

        if (allVertsInFront.Count > 0) //there's at least one vertex to focus on
        {
            // This local hides the field of the same name, so the field is read through this.
            float raiseAmount = 0;

            if (moveUp == true)
            {
                raiseAmount = this.raiseAmount;
            }
            if (moveUp == false)
            {
                raiseAmount = -this.lowerAmount;
            }

            if (isBig)
            {
                raiseAmount *= bigRaiseMultiplier;
            }


            List<int> allNearVerts = GetAllNearVerts();


            Mesh mesh = ground.GetComponent<MeshFilter>().mesh;
            Vector3[] baseVertices = mesh.vertices;

            // Sticky case: the last edit was within moveLastVertsThreshold seconds and the mouse
            // has moved less than cursorUnlockThreshold pixels. The previous vertex set is moved
            // again instead of the current nearest one, so repeated clicks keep working the same
            // spot.
            if (lastVerts != null && timeSinceLastMove <= moveLastVertsThreshold && savedCursorDelta < cursorUnlockThreshold)
            {
                allNearVerts.Clear();
                allNearVerts.AddRange(lastVerts);

                foreach (int i in allNearVerts)
                {
                    baseVertices[i].y += raiseAmount;
                }
            }
            else
            {
                // whichOne is already in allNearVerts, so the i != whichOne test below keeps it
                // from being moved twice.
                int whichOne = ReturnNearestVertex();

                baseVertices[whichOne].y += raiseAmount;

                foreach (int i in allNearVerts)
                {
                    if (i != whichOne)
                    {
                        baseVertices[i].y += raiseAmount;
                    }
                }
            }

            // Saved as the set the next edit may reuse, and the sticky window starts again from 0.
            lastVerts = allNearVerts.ToArray();
            timeSinceLastMove = 0f;

            Vector3 cursorMov = new Vector3(0, raiseAmount, 0);
            // The cursor sphere moves by the same step so it stays on the changed vertex.
            cursorSphere.position = cursorSphere.position + cursorMov;

            //set vertices
            mesh.SetVertices(baseVertices);
            // Assigning the mesh to the collider again makes the collider pick up the new vertex
            // positions for later Ground raycasts.
            ground.GetComponent<MeshCollider>().sharedMesh = mesh;

            //recalculate normals
            mesh.RecalculateNormals();

            //recalc number of verts modified
            GameObject.Find("LevelSuccess").GetComponent<LevelScoring>().CalculateSpent();

            // Sets the baseline for savedCursorDelta, so mouse travel is measured from where this
            // edit happened.
            lastCursorPos = Input.mousePosition;
        }
    }

    /// <summary>
    /// Returns true when the mouse ray reaches anything on the NextButton, SkipButton, CarView or
    /// Toolbar layers within 999 units, so clicks there don't also edit the ground. Each layer is
    /// tested on its own and any hit counts.
    /// </summary>
    bool CheckHitBlocking()
    {
        bool hit = false;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;

        LayerMask nextLayer = LayerMask.GetMask("NextButton");
        LayerMask skipLayer = LayerMask.GetMask("SkipButton");
        LayerMask carLayer = LayerMask.GetMask("CarView");
        LayerMask toolbarLayer = LayerMask.GetMask("Toolbar");

        //check whether we hit a next button, skip button, car or the toolbar
        if (Physics.Raycast(ray, out hitInfo, 999f, nextLayer))
        {
            hit = true;
        }
        if (Physics.Raycast(ray, out hitInfo, 999f, skipLayer))
        {
            hit = true;
        }
        if (Physics.Raycast(ray, out hitInfo, 999f, carLayer))
        {
            hit = true;
        }
        if (Physics.Raycast(ray, out hitInfo, 999f, toolbarLayer))
        {
            hit = true;
        }

        return hit;
    }

    float CursorDelta()
    {
        return 0f;
    }

    void Update()
    {
        // Runs before the pause check, so the in-front list is current every frame.
        UpdateAllVertsInFront();

        if(!pauseScript.isPaused)
        {
            timeSinceLastMove += Time.deltaTime;

            Mesh mesh = ground.GetComponent<MeshFilter>().mesh;

            int nVert = ReturnNearestVertex();

            // Both positions are in screen space with z of 0, so this is the pixel distance moved
            // since the last edit.
            float diff = Vector3.Distance(Input.mousePosition, lastCursorPos);
            savedCursorDelta = diff;

            // The sphere snaps to the nearest vertex once the sticky window has passed or the
            // mouse has moved past the unlock distance. Inside the window it stays where MoveVerts
            // put it.
            if (timeSinceLastMove > moveLastVertsThreshold)
            {
                cursorSphere.position = ground.transform.TransformPoint(mesh.vertices[nVert]);
            }

            if (diff > cursorUnlockThreshold)
            {
                cursorSphere.position = ground.transform.TransformPoint(mesh.vertices[nVert]);
            }

            if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
            {
                isBigPress = true;
            }
            if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
            {
                isBigPress = false;
            }

            // isBigTog only mirrors the toggle; isBig below reads the button directly.
            if (butBigRaise.IsOn == true)
            {
                isBigTog = true;
            }
            else
            {
                isBigTog = false;
            }

            if (isBigPress || butBigRaise.IsOn)
            {
                isBig = true;
            }
            else
            {
                isBig = false;
            }

            // A left click edits only if the shoot tool is off, the surveyor is neither deploying
            // nor just deployed, and no blocking object lies under the mouse. && stops at the
            // first false test, so CheckHitBlocking's raycasts run only when the other tests pass.
            if (Input.GetMouseButtonDown(0) && butShoot.IsOn == false && depScript.DepState != SurveyorDeploy.DeployState.deploying && depScript.DepState != SurveyorDeploy.DeployState.justdeployed && CheckHitBlocking() == false)
            {
                MoveVerts(true);
            }
            // A right click lowers by lowerAmount under the same conditions.
            if (Input.GetMouseButtonDown(1) && butShoot.IsOn == false && depScript.DepState != SurveyorDeploy.DeployState.deploying && depScript.DepState != SurveyorDeploy.DeployState.justdeployed && CheckHitBlocking() == false)
            {
                MoveVerts(false);
            }
        }

        // P sits outside the pause check, so it works while paused too.
        if(Input.GetKeyDown(KeyCode.P))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            LayerMask mask = LayerMask.GetMask("Ground");
            if(Physics.Raycast(ray, out hit, 999f, mask))
            {
                GameObject g = Instantiate(rCon);
                // Placed 0.1 units above the hit point so the spawned object starts just above the
                // ground surface.
                g.transform.position = hit.point + (Vector3.up * 0.1f);
            }
        }
    }
}
