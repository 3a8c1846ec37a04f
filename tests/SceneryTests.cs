/*
 * Builds small scenes in code for scenery and helper behaviours and checks each one's result. They
 * cover camera rotation, lerping and facing, cursor pointers and cutouts, a bounded test cursor, a
 * trailing cord and a mesh brush. Further cases are props tilted by cars, grass mowing and
 * regrowth, moving and scrolling decorations, and scene-name, persistence and debug-key helpers.
 * Objects are mostly built inactive, given their fields, then activated. Expected numbers count
 * frames as 0.02 s.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneryTests
{
    static T Add<T>(string name, Vector3 position = default) where T : Component, new()
    {
        // Created inactive, so the caller's fields are set before the component's start-up runs on
        // activation.
        GameObject g = new GameObject(name);
        g.transform.position = position;
        g.SetActive(false);
        return g.AddComponent<T>();
    }

    static GameObject Cube(string name, Vector3 position)
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        g.AddComponent<MeshRenderer>();
        return g;
    }

    [Fact]
    public void CamerasTurnWithTheMouseLerpBetweenPointsAndFaceTheMainCamera()
    {
        Host.Reset();
        GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
        main.AddComponent<Camera>();
        main.transform.position = new Vector3(0, 10, 0);
        CameraRotator rotator = Add<CameraRotator>("Rotator");
        rotator.transform.eulerAngles = new Vector3(10, 20, 0);
        CamLerp lerp = Add<CamLerp>("Lerp");
        (lerp.pos1Tr, lerp.pos2Tr, lerp.totalTime) = (new GameObject("A").transform, new GameObject("B").transform, 1);
        lerp.pos2Tr.position = new Vector3(10, 0, 0);
        FaceCamera face = Add<FaceCamera>("Face", new Vector3(3, 6, 0));
        BehindCameraTest behind = Add<BehindCameraTest>("Behind");
        behind.cubes = new[] { Cube("Front", new Vector3(0, 0, 2)).transform, Cube("Back", new Vector3(0, 0, -2)).transform };
        (behind.inCol, behind.outCol) = (new Material(), new Material());
        foreach (Component c in new Component[] { rotator, lerp, face, behind }) c.gameObject.SetActive(true);
        // After 25 frames the rotator has gone from (10, 20) to (13.75, 27.5): 3.75 on x and twice
        // that on y.
        Host.MoveMouse(960, 270);
        Host.Frame(25);

        Assert.True(Vector3.Distance(new Vector3(13.75f, 27.5f, 0), rotator.transform.eulerAngles) < 1e-3f);
        // A sits at the origin and B at x = 10 with a 1 s total. After 25 frames, 0.5 s, the
        // object is halfway at 5, and after 75 it stays at 10.
        Assert.Equal(5, lerp.transform.position.x, 3);
        // From (3, 6, 0) the camera at (0, 10, 0) lies along (-3, 4, 0), length 5, so facing it
        // gives forward (-0.6, 0.8, 0).
        Assert.True(Vector3.Distance(new Vector3(-0.6f, 0.8f, 0), face.transform.forward) < 1e-4f);
        // The cube at +z gets inCol and the one at -z gets outCol.
        Assert.Same(behind.inCol, behind.cubes[0].GetComponent<MeshRenderer>().material);
        Assert.Same(behind.outCol, behind.cubes[1].GetComponent<MeshRenderer>().material);
        Host.Frame(50);
        Assert.Equal(10, lerp.transform.position.x, 3);
    }

    [Fact]
    public void CursorsFollowTheGroundUnderTheMouseAndTheCutoutGrowsBehindAnObscurer()
    {
        Game.Load();
        GameObject prefab = Host.Prefab("Cursor");
        new GameObject("Cutout").transform.parent = prefab.transform;
        prefab.transform.GetChild(0).gameObject.AddComponent<CutoutGrow>();
        CursorPointer pointer = Add<CursorPointer>("PointerCamera", new Vector3(0, 10, 0));
        pointer.transform.eulerAngles = new Vector3(90, 0, 0);
        pointer.gameObject.AddComponent<Camera>().enabled = false;
        pointer.gameObject.AddComponent<ExampleScript>();
        Game.Set(pointer, "m_CursorPrefab", prefab);
        // Masks go in through Game.Set; -1 selects every layer.
        Game.Set(pointer, "m_RoadLM", (LayerMask)LayerMask.GetMask("Ground"));
        Game.Set(pointer, "m_Obscurer", (LayerMask)LayerMask.GetMask("Obscurer"));
        Game.Set(pointer, "m_Everything", (LayerMask)(-1));
        pointer.gameObject.SetActive(true);
        LaserLevel laser = new GameObject("Laser").AddComponent<LaserLevel>();
        Game.MouseAt(new Vector3(1.5f, 0, 0.5f));

        Transform cursor = GameObject.Find("Cursor(Clone)").transform;
        // Cursor and laser both sit at the ground point under the mouse.
        Assert.Equal(new Vector3(1.5f, 0, 0.5f), cursor.position);
        Assert.Equal(new Vector3(1.5f, 0, 0.5f), laser.transform.position);
        // Three lines are recorded, each with distinct ends inside the 0–2 square in x and z.
        Assert.Equal(3, Host.Lines.Count);
        foreach (var (from, to) in Host.Lines) Assert.True(from.x >= 0 && from.z >= 0 && to.x <= 2 && to.z <= 2 && from != to);

        // The box at y = 3 lies between the pointer at y = 10 and the cursor point.
        GameObject obscurer = Game.Box("Obscurer", new Vector3(1.5f, 3, 0.5f));
        obscurer.layer = LayerMask.NameToLayer("Obscurer");
        Host.Frame(60);
        // Over 60 frames the cutout grows to scale 1, and it shrinks back to 0 once the obscurer
        // is gone.
        Assert.Equal(1, cursor.GetChild(0).localScale.x, 3);
        obscurer.SetActive(false);
        Host.Frame(60);
        Assert.Equal(0, cursor.GetChild(0).localScale.x, 3);
    }

    [Fact]
    public void TheCursorTestStaysInItsBoundsAndTheCordTrailsItsEnd()
    {
        Host.Reset();
        CursorTest test = new GameObject("CursorTest").AddComponent<CursorTest>();
        (test.moveMult, test.minX, test.maxX, test.minY, test.maxY) = (1, -1, 1, -1, 1);
        Host.SetAxis("Mouse X", 0.2f);
        Host.SetAxis("Mouse Y", 0.5f);
        Host.Frame();
        // The cursor moves by the raw axis each frame, not scaled by time, giving (0.2, 0.5) after
        // one frame.
        Assert.Equal(new Vector3(0.2f, 0.5f, 0), test.transform.localPosition);
        Host.Frame(5);
        // Five more frames would pass 1 on both axes, so it is clamped to (1, 1). Ten frames of
        // negative input clamp it to (-1, -1).
        Assert.Equal(new Vector3(1, 1, 0), test.transform.localPosition);
        Host.SetAxis("Mouse X", -0.3f);
        Host.SetAxis("Mouse Y", -0.7f);
        Host.Frame(10);
        Assert.Equal(new Vector3(-1, -1, 0), test.transform.localPosition);

        LineRenderer line = Add<LineRenderer>("Cord");
        line.positionCount = 5;
        MouseCord cord = line.gameObject.AddComponent<MouseCord>();
        (cord.endPos, cord.pullThreshold) = (new GameObject("End").transform, 0.5f);
        line.gameObject.SetActive(true);
        cord.endPos.position = new Vector3(3, 0, 0);
        Host.Frame();
        // Point 0 follows the end at x = 3, and each later point lies the 0.5 pull threshold
        // nearer: 2.5, 2, 1.5 and 1.
        Assert.Equal(cord.endPos.position, line.GetPosition(0));
        for (int i = 1; i < 5; i++) Assert.Equal(3 - 0.5f * i, line.GetPosition(i).x, 4);
    }

    [Fact]
    public void TheBrushRaisesAndLowersTheGroundNearTheMouseWhileHeld()
    {
        Host.Reset();
        GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
        main.AddComponent<Camera>();
        (main.transform.position, main.transform.eulerAngles) = (new Vector3(0, 10, 0), new Vector3(90, 0, 0));
        GameObject ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("Ground") };
        Mesh mesh = Level.Grid(2, 2);
        ground.AddComponent<MeshFilter>().mesh = mesh;
        ground.AddComponent<MeshCollider>().sharedMesh = mesh;
        PlayerSecondAttempt brush = new GameObject("Brush").AddComponent<PlayerSecondAttempt>();
        (brush.ground, brush.radius) = (ground.GetComponent<MeshFilter>(), 1);
        Game.MouseAt(Vector3.zero);

        Host.PressMouse(0);
        Host.Frame();
        Host.ReleaseMouse(0);
        Host.Frame();
        // One frame of the left button raises the centre vertex by 2 and leaves the rest flat.
        foreach (Vector3 v in mesh.vertices) Assert.Equal(v.x == 0 && v.z == 0 ? 2 : 0, v.y, 4);
        // A ray beside the centre hits above 1.5, so the collider has taken the raised mesh.
        Assert.True(Physics.Raycast(new Vector3(0.1f, 5, 0.1f), Vector3.down, out RaycastHit hit) && hit.point.y > 1.5f);
        Host.PressMouse(1);
        Host.Frame();
        // One frame of the right button lowers vertex 3 by 2/5, to 1.6.
        Assert.Equal(2 - 2f / 5, mesh.vertices[3].y, 4);
        Host.ReleaseMouse(1);
        // With the ground shifted 2 along x, the mouse aims at the vertex's new world spot (2,
        // 1.6, 0), and the raise lands between 1.8 and 1.9.
        ground.transform.position = new Vector3(2, 0, 0);
        Game.MouseAt(new Vector3(2, 1.6f, 0));
        Host.PressMouse(0);
        Host.Frame();
        Assert.InRange(mesh.vertices[3].y, 1.8f, 1.9f);
    }

    [Fact]
    public void PropsTiltWhenACarHitsOrEntersThemAndGrassIsMowedAndRegrown()
    {
        Host.Reset();
        BumpByCar bump = Game.Box("Bump", Vector3.zero).AddComponent<BumpByCar>();
        // The car starts 3 units away at speed 10. Within 14 frames it has hit the box and tilted
        // it slightly, and 300 frames later the box is upright again.
        GameObject car = Game.Car(new Vector3(0, 0, 3), -10);
        Host.Frame(14);
        Assert.InRange((bump.transform.up - Vector3.up).magnitude, 1e-6f, 0.2f);
        Host.Frame(300);
        Assert.True((bump.transform.up - Vector3.up).magnitude < 1e-4f);
        // As a trigger, the box tilts the same way when the car passes into it.
        bump.GetComponent<BoxCollider>().isTrigger = true;
        car.transform.position = new Vector3(0, 0, 3);
        Host.Frame(14);
        Assert.InRange((bump.transform.up - Vector3.up).magnitude, 1e-6f, 0.2f);

        GameObject grassPrefab = Host.Prefab("Grass");
        grassPrefab.tag = "GrassPlane";
        grassPrefab.AddComponent<BoxCollider>();
        GrassReplacer spot = new GameObject("GrassSpot").AddComponent<GrassReplacer>();
        (spot.grassGO, spot.timeUntilReplace) = (grassPrefab, 0.5f);
        spot.transform.position = new Vector3(10, 0, 0);
        // 26 frames, 0.52 s, pass the 0.5 s wait, and grass appears as a child at the spot.
        Host.Frame(26);
        Assert.Equal(new Vector3(10, 0, 0), spot.transform.GetChild(0).position);
        GameObject mower = Game.Box("Mower", new Vector3(10, 0, 0), true);
        mower.GetComponent<BoxCollider>().isTrigger = true;
        mower.AddComponent<MowGrass>();
        // One frame with the mower trigger over the grass removes it.
        Host.Frame();
        mower.SetActive(false);
        Assert.Equal(0, spot.transform.childCount);
        // 20 frames, 0.4 s, fall short of the 0.5 s wait; 10 more, 0.6 s in all, bring the grass
        // back.
        Host.Frame(20);
        Assert.Equal(0, spot.transform.childCount);
        Host.Frame(10);
        Assert.Equal(1, spot.transform.childCount);
    }

    [Fact]
    public void SceneryMovesSpinsScrollsAndTrails()
    {
        Host.Reset();
        GlitchRoad glitch = Add<GlitchRoad>("Road");
        (glitch.xMoveMin, glitch.xMoveMax, glitch.yRotMin, glitch.yRotMax, glitch.zScaleMin, glitch.zScaleMax) = (1, 2, 10, 20, 3, 4);
        MaterialScroller scroller = Add<MaterialScroller>("River");
        scroller.gameObject.AddComponent<MeshRenderer>().material = new Material();
        (scroller.scrollSpeedX, scroller.scrollSpeedY) = (0.5f, 1);
        Spin spin = Add<Spin>("Fan");
        spin.speed = 90;
        CarSpin carSpin = Add<CarSpin>("Turntable");
        carSpin.turnSpeed = -90;
        TireTrack track = Add<TireTrack>("Track", new Vector3(1, 2, 3));
        track.gameObject.AddComponent<LineRenderer>();
        track.timeUntil = 0.09f;
        RandomPos random = Add<RandomPos>("Random");
        Move_deleteme move = Add<Move_deleteme>("Mover", new Vector3(5, 0, 0));
        move.moveSpeed = 1;
        foreach (Component c in new Component[] { glitch, scroller, spin, carSpin, track, random, move }) c.gameObject.SetActive(true);
        // Ten frames make 0.2 s, the base of the values below.
        Host.Frame(10);

        Assert.InRange(glitch.transform.position.x, 1, 2);
        Assert.InRange(glitch.transform.eulerAngles.y, 10, 20);
        Assert.True(glitch.transform.localScale.x == 0 && glitch.transform.localScale.z >= 3 && glitch.transform.localScale.z <= 4);
        Vector2 offset = scroller.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex");
        // Each offset is speed × 0.2: 0.5 gives 0.1 and 1 gives 0.2.
        Assert.True(System.MathF.Abs(offset.x - 0.1f) < 1e-4f && System.MathF.Abs(offset.y - 0.2f) < 1e-4f);
        // 90°/s for 0.2 s is 18°; -90°/s gives -18°, read as 342.
        Assert.Equal(18, spin.transform.eulerAngles.y, 3);
        Assert.Equal(342, carSpin.transform.eulerAngles.y, 3);
        LineRenderer line = track.GetComponent<LineRenderer>();
        // The track line holds four points, the newest at the track's own position.
        Assert.Equal(4, line.positionCount);
        Assert.Equal(new Vector3(1, 2, 3), line.GetPosition(3));
        Vector3 p = random.transform.position;
        // Random lands on whole x and z from -10 to 9 with y = 0.
        Assert.True(p.x == (int)p.x && p.z == (int)p.z && p.x >= -10 && p.x <= 9 && p.z >= -10 && p.z <= 9 && p.y == 0);
        // At speed 1 for 0.2 s the mover goes from 5 to 4.8, and disabling then enabling it puts
        // it back at 5.
        Assert.Equal(4.8f, move.transform.position.x, 4);
        move.gameObject.SetActive(false);
        move.gameObject.SetActive(true);
        Assert.Equal(5, move.transform.position.x);
    }

    [Fact]
    public void TheSceneNameShowsDontDestroyObjectsSurviveAndDebugKeysWork()
    {
        Host.Reset();
        GameObject hidden = null, shown = null;
        Host.AddScene("Proving_Ground", () =>
        {
            new GameObject("Namer").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<LevelNamer>();
            new GameObject("Keeper").AddComponent<DontDestroy>();
            HyperCarOrbitEnabler_deleteme debug = new GameObject("Debug").AddComponent<HyperCarOrbitEnabler_deleteme>();
            (hidden, shown) = (new GameObject("OrbitCam"), new GameObject("HyperCar"));
            shown.SetActive(false);
            (debug.toDisable, debug.toEnable) = (new[] { hidden }, new[] { shown });
            debug.gameObject.AddComponent<DeleteMeTest>();
        });
        Host.AddScene("Other", null);
        SceneManager.LoadScene("Proving_Ground");
        Host.Frame();
        Assert.Equal("Proving_Ground", Game.Find<TextMeshProUGUI>("Namer").text);
        // K turns off OrbitCam and turns on HyperCar.
        Game.Key(KeyCode.K);
        Assert.True(!hidden.activeSelf && shown.activeSelf);

        LevelSuccess.levelsCompleted["Level_Printed"] = true;
        // Console output is captured only around H, which prints completed levels. The entry added
        // for it is removed afterwards so static state does not leak into other tests.
        TextWriter console = System.Console.Out;
        StringWriter printed = new StringWriter();
        System.Console.SetOut(printed);
        Game.Key(KeyCode.H);
        System.Console.SetOut(console);
        LevelSuccess.levelsCompleted.Remove("Level_Printed");
        Assert.Contains("Level_Printed", printed.ToString());

        // Loading another scene keeps the DontDestroy object and drops the scene's own.
        SceneManager.LoadScene("Other");
        Assert.NotNull(GameObject.Find("Keeper"));
        Assert.Null(GameObject.Find("Namer"));
    }
}
