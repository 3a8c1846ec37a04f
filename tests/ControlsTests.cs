/*
 * Loads a level or builds a bare speaker and drives it with simulated mouse moves, clicks, keys
 * and scroll input, then checks toolbar buttons, cursor tools, car shooting, pausing, reloading,
 * time scale and narration. Yaw and Turn turn the local rotation into signed angles so spins and
 * head turns can be measured across the 0/360 wrap. Each test starts from Game.Load or Host.Reset,
 * so no state carries between tests apart from the static time scale and cursor settings, which
 * some tests check are put back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ControlsTests
{
    /// <summary>Local yaw in degrees, from -180 to 180.</summary>
    static float Yaw(Transform t) => t.localEulerAngles.y > 180 ? t.localEulerAngles.y - 360 : t.localEulerAngles.y;

    /// <summary>
    /// Returns the yaw change over one frame in 0 to 360; adding 360 keeps the remainder
    /// non-negative, so a change from -10 to 5 gives (5 + 10 + 360) % 360 = 15.
    /// </summary>
    static float Turn(Transform t)
    {
        float before = Yaw(t);
        Host.Frame();
        return (Yaw(t) - before + 360) % 360;
    }

    [Fact]
    public void AToolbarButtonTogglesOnItsOwnClickOrKeyAndSpinsWhileHovered()
    {
        Game.Load();
        Button_Toolbar big = Game.Find<Button_Toolbar>("ToolButton_ToggleBigRaise");
        Game.MouseAt(big.transform.position);
        Assert.Same(big.white_bright, big.sphereMeshRend.material);
        // While hovered, the off model turns at least minVelJump degrees per second over one
        // frame.
        Assert.True(Turn(big.togOffGO.transform) >= big.minVelJump * Host.frameTime);

        Game.Click(0);
        Assert.True(big.IsOn && big.togOnGO.activeSelf && !big.togOffGO.activeSelf);
        // Clicking another button leaves this one on, so each button toggles only on its own
        // click.
        Game.ClickOn("ToolButton_WrenchOrShoot");
        Assert.True(big.IsOn);
        Assert.True(Game.Find<Button_Toolbar>("ToolButton_WrenchOrShoot").IsOn);

        Game.MouseAt(Vector3.zero);
        Assert.Same(big.white, big.sphereMeshRend.material);
        float first = Turn(big.togOnGO.transform), second = Turn(big.togOnGO.transform);
        // Without the cursor, the spin decays by rotDrag each frame.
        Assert.Equal(first * big.rotDrag, second, 3);

        // Alpha1 toggles the button off.
        Game.Key(KeyCode.Alpha1);
        Assert.True(!big.IsOn && !big.togOnGO.activeSelf && big.togOffGO.activeSelf);
    }

    [Fact]
    public void ClicksPickTheWrenchOrHammerOnTheCursorUnlessShooting()
    {
        Game.Load();
        CursorTools tools = Game.Find<CursorTools>("Tools");
        FPSToolModels models = Game.Find<FPSToolModels>("FPSTools");
        // A point at this height is on the cursor layer, so the wrench follows it.
        Vector3 onCursorLayer = new Vector3(1, 0.505f, 1);
        Game.MouseAt(onCursorLayer);
        Assert.True(Vector3.Distance(onCursorLayer, tools.wrenchTr.position) < 1e-3f);

        // Right click picks the hammer and plays its first clip; left click picks the wrench with
        // one of its clips.
        Game.Click(1);
        Assert.True(tools.hammerTr.gameObject.activeSelf && !tools.wrenchTr.gameObject.activeSelf);
        Assert.True(tools.hamSrc.isPlaying && tools.hamSrc.clip == tools.hamClips[0]);
        Assert.True(models.hammerGO.activeSelf && !models.wrenchGO.activeSelf);
        Game.Click(0);
        Assert.True(tools.wrenchTr.gameObject.activeSelf && !tools.hammerTr.gameObject.activeSelf);
        Assert.True(tools.wreSrc.isPlaying);
        Assert.Contains(tools.wreSrc.clip, tools.wreClips);
        Assert.True(models.wrenchGO.activeSelf);

        GameObject sphereModel = GameObject.Find("CursorSphere").transform.GetChild(0).gameObject;
        // Alpha2 switches to shooting, so a right click shows the plank gun and hides the cursor
        // sphere instead of picking the hammer.
        Game.Key(KeyCode.Alpha2);
        Game.Click(1);
        Assert.True(tools.plankgunTr.gameObject.activeSelf && !tools.hammerTr.gameObject.activeSelf && !sphereModel.activeSelf);
        Assert.True(models.plankgunGO.activeSelf && !models.hammerGO.activeSelf);
        Game.Key(KeyCode.Alpha2);
        Assert.True(tools.wrenchTr.gameObject.activeSelf && !tools.plankgunTr.gameObject.activeSelf && sphereModel.activeSelf);
        Assert.True(models.wrenchGO.activeSelf && !models.plankgunGO.activeSelf);

        // In the Alpha3 mode a right click does not bring up the hammer.
        Game.Key(KeyCode.Alpha3);
        Game.Click(1);
        Assert.False(tools.hammerTr.gameObject.activeSelf);
    }

    [Fact]
    public void TheShootToolDestroysTheCarClickedAndRaisesThePoliceLevel()
    {
        Game.Load();
        CarDeleter deleter = Game.Find<CarDeleter>("Player");
        GameObject first = Game.Car(new Vector3(-1, 1, 1)), second = Game.Car(new Vector3(1, 1, 1));
        Game.MouseAt(first.transform.position);
        // Without the shoot tool, a click leaves the car alone.
        Game.Click(0);
        Assert.True(first != null);

        Game.Key(KeyCode.Alpha2);
        Game.Click(0);
        Assert.True(first == null);
        GameObject explosion = GameObject.Find("Explosion(Clone)");
        Assert.Equal(1.75f, explosion.transform.position.y, 3);
        Assert.True(deleter.source.isPlaying && deleter.source.clip == deleter.explClips[0]);
        // The first car shot does not raise the police level; the second does.
        Assert.False(deleter.isPolice);

        Game.MouseAt(second.transform.position);
        Game.Click(0);
        Assert.True(second == null && deleter.isPolice);
        // The police level drops back within 30 frames, and the explosion is gone within 60.
        Host.Frame(30);
        Assert.False(deleter.isPolice);
        Host.Frame(30);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
    }

    [Fact]
    public void EscapePausesTheLevelAndThePauseButtonsResumeRestartOrQuit()
    {
        Game.Load();
        AudioSource narration = Game.Find<AudioSource>("Sebae"), ambience = Game.Find<AudioSource>("AmbientSFX");
        ambience.Play();
        PauseController pause = Game.Find<PauseController>("PauseController");
        // After 150 frames the completion panel is showing, so the test can check that pausing
        // hides it and resuming brings it back.
        Host.Frame(150);
        Assert.True(pause.completionPanel.activeSelf);

        Game.Key(KeyCode.Escape);
        Assert.True(pause.isPaused && pause.pauseMenuPanel.activeSelf && Time.timeScale == 0);
        Assert.False(narration.isPlaying || ambience.isPlaying || pause.completionPanel.activeSelf);
        Game.MouseAt(Vector3.zero);
        // A click while paused must spend nothing.
        Game.Click(0);
        Assert.Equal(0, Game.Find<LevelScoring>("LevelSuccess").spent);
        TextMesh resume = Game.Find<TextMesh>("Button_Resume");
        Game.MouseAt(resume.transform.position);
        // Hovering a pause button prefixes its text with ">".
        Assert.Equal(">Resume", resume.text);
        Game.MouseAt(Vector3.zero);
        Assert.Equal("Resume", resume.text);

        Game.Key(KeyCode.Escape);
        Assert.True(!pause.isPaused && !pause.pauseMenuPanel.activeSelf && Time.timeScale == 1);
        Assert.True(narration.isPlaying && ambience.isPlaying && pause.completionPanel.activeSelf);

        Game.Key(KeyCode.Escape);
        Game.ClickOn("Button_Resume");
        Assert.True(!pause.isPaused && Time.timeScale == 1);

        Game.Key(KeyCode.Escape);
        // Restart reloads the same scene, destroying the old controller and leaving time running.
        Game.ClickOn("Button_Restart");
        Assert.True(pause == null && Time.timeScale == 1);
        Assert.Equal(Level.Name, SceneManager.GetActiveScene().name);

        Game.Key(KeyCode.Escape);
        Game.ClickOn("Button_Quit");
        // Quit loads the scene at build index 1.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PausingWhileDeployedFreesTheCursorAndShowsTheMainCamera()
    {
        Game.Load();
        // Switches to Alpha3 and clicks once before pausing, then locks and hides the cursor as a
        // first-person camera would.
        Game.Key(KeyCode.Alpha3);
        Game.MouseAt(Vector3.zero);
        Game.Click(0);
        Camera fpsCamera = GameObject.Find("RushFPSPlayer").transform.GetChild(0).GetComponent<Camera>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        Game.Key(KeyCode.Escape);
        Assert.True(Game.Find<PauseController>("PauseController").isPaused);
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
        Assert.False(fpsCamera.enabled);
        Assert.True(Game.Find<Camera>("Main Camera").enabled);
    }

    [Fact]
    public void TheUtilityPanelSlidesSwapsModelsAndRestarts()
    {
        Game.Load();
        Transform panel = GameObject.Find("UtilityButtonsPanel").transform;
        UtilityButtonsPanel utility = panel.GetComponent<UtilityButtonsPanel>();
        Game.ClickOn("UtilityButtonsPanel");
        // The panel slides between x -0.6 and -8 on alternate clicks.
        Assert.Equal(-0.6f, panel.localPosition.x, 4);
        Game.ClickOn("UtilityButtonsPanel");
        Assert.Equal(-8, panel.localPosition.x, 4);

        Game.ClickOn("ToolBombButton");
        Assert.True(!utility.toolsModel.activeSelf && utility.explosionModel.activeSelf);
        Game.ClickOn("ToolBombButton");
        Assert.True(utility.toolsModel.activeSelf && !utility.explosionModel.activeSelf);

        // Restart reloads the scene: the old panel is destroyed and a fresh one exists.
        Game.ClickOn("RestartButton");
        Assert.True(panel == null);
        Assert.NotNull(GameObject.Find("UtilityButtonsPanel"));
    }

    [Fact]
    public void RReloadsTheLevelWithTheCursorFreedAndTimeRunning()
    {
        Game.Load();
        GameObject ground = GameObject.Find("Ground");
        // Time scale and cursor are set off their defaults to check that R resets them.
        Time.timeScale = 0.5f;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Game.Key(KeyCode.R);
        Assert.True(ground == null && Time.timeScale == 1 && Cursor.visible && Cursor.lockState == CursorLockMode.None);
    }

    [Fact]
    public void TheScrollWheelStepsTheTimeScaleWithinItsRangeUntilQuit()
    {
        Game.Load();
        TMPro.TextMeshProUGUI text = Game.Find<TMPro.TextMeshProUGUI>("TimeScaleText");
        Host.SetAxis("Mouse ScrollWheel", -1);
        // Each frame of downward scroll lowers the scale by 0.1, and fixedDeltaTime follows it as
        // 0.02 * 0.9 = 0.018.
        Host.Frame();
        Assert.Equal(0.9f, Time.timeScale, 4);
        Assert.Equal(0.018f, Time.fixedDeltaTime, 4);
        Assert.Equal("Time Scale : 0.9", text.text);
        Host.Frame(20);
        // After 20 more frames the scale has stopped near its lower limit instead of going below
        // 0.09.
        Assert.InRange(Time.timeScale, 0.09f, 0.21f);

        Host.SetAxis("Mouse ScrollWheel", 1);
        Host.Frame(20);
        // Scrolling up stops at 1.
        Assert.Equal(1, Time.timeScale, 4);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
        Time.timeScale = 0.3f;
        // Quitting restores scale 1 and step 0.02 even from 0.3.
        Host.Quit();
        Assert.True(Time.timeScale == 1 && Time.fixedDeltaTime == 0.02f);
    }

    [Fact]
    public void TheNarrationPlaysOnceAndHidesTheSpeakerWhenItEnds()
    {
        Game.Load("Level_Narration");
        AudioSource source = Game.Find<AudioSource>("Sebae");
        Sebae sebae = source.GetComponent<Sebae>();
        Transform mesh = source.transform.GetChild(0);
        Assert.True(source.isPlaying);
        HashSet<float> yaws = new HashSet<float>();
        for (int i = 0; i < 50; i++)
        {
            Host.Frame();
            // The speaker's head yaw stays within randTalkTurn and takes only 3 to 20 distinct
            // values over 50 frames, so it does not change every frame.
            Assert.InRange(Yaw(mesh), -sebae.randTalkTurn, sebae.randTalkTurn);
            yaws.Add(Yaw(mesh));
        }
        Assert.InRange(yaws.Count, 3, 20);

        // Once the clip ends, the skip button is removed, the player is marked done and the
        // speaker mesh hidden.
        Host.Frame(210);
        Assert.Null(GameObject.Find("SkipButton"));
        Assert.True(Game.Find<Player>("Player").narrationDone);
        Assert.False(mesh.gameObject.activeSelf);

        // After a reload the narration does not play again, since narrationDone stays true.
        SceneManager.LoadScene("Level_Narration");
        Host.Frame();
        Assert.False(Game.Find<AudioSource>("Sebae").isPlaying);
        Assert.True(Game.Find<Player>("Player").narrationDone);
    }

    [Fact]
    public void TheSkipButtonStopsTheNarration()
    {
        Game.Load("Level_Skip");
        Game.ClickOn("SkipButton");
        Host.Frame(5);
        Assert.False(Game.Find<AudioSource>("Sebae").isPlaying);
        Assert.Null(GameObject.Find("SkipButton"));
        Assert.True(Game.Find<Player>("Player").narrationDone);
    }

    [Fact]
    public void TheMenuSpeakerTurnsItsHeadEveryFewSeconds()
    {
        Host.Reset();
        GameObject speaker = new GameObject("SebaeMenu");
        Transform head = new GameObject("Head").transform;
        head.parent = speaker.transform;
        speaker.AddComponent<SebaeMainMenu>().randTalkTurn = 30;
        Host.Frame();
        float yaw = Yaw(head);
        Assert.InRange(yaw, -30, 30);
        int frames = 0;
        // Counts frames until the head turns again; the interval must be 1 to 5 seconds, give or
        // take one 0.02 s frame.
        for (; Yaw(head) == yaw; frames++) Host.Frame();
        Assert.InRange(frames * Host.frameTime, 0.98f, 5.02f);
    }
}
