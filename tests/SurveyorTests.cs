/*
 * Drives the surveyor deploy tool, the first-person player it spawns and the car view through
 * simulated mouse, key and frame input, then asserts the resulting object state. Most tests start
 * from Game.Load and reach the deploy component through the Deploy property. Placement moves from
 * standby to deploying when the tool is picked, and to deployed on a grounded click. Tab, the
 * Alpha3 key or Escape bring it back to standby. The car death test instead builds its own bare
 * scene after Host.Reset.
 */
using JTools;
using UnityEngine;
using Xunit;

public class SurveyorTests
{
    /// <summary>
    /// Looked up on every access rather than cached, so each use reads whatever instance exists
    /// under that name at that moment.
    /// </summary>
    static SurveyorDeploy Deploy => Game.Find<SurveyorDeploy>("ToolButton_DeploySurveyor");

    [Fact]
    public void TheSurveyorFollowsTheMouseDeploysOnAClickAndExitsOnTab()
    {
        Game.Load();
        Vector3 button = GameObject.Find("ToolButton_DeploySurveyor").transform.position;
        Game.MouseAt(button);
        Assert.Same(Deploy.white_bright, Deploy.sphereMeshRend.material);
        float yaw = Deploy.buttonModel.transform.localEulerAngles.y;
        Game.Click(0);
        // The button model must turn by at least two frames' worth of the minimum jump rate after
        // the click; for example, with minVelJump 90 and frameTime 0.02 that is 3.6 degrees.
        Assert.True(Deploy.buttonModel.transform.localEulerAngles.y - yaw >= 2 * Deploy.minVelJump * Host.frameTime);
        Assert.Equal(SurveyorDeploy.DeployState.deploying, Deploy.DepState);
        Transform surveyor = GameObject.Find("Surveyor").transform;
        Game.MouseAt(new Vector3(1, 0, 1));
        // While deploying, the surveyor tracks the point under the mouse exactly.
        Assert.Equal(new Vector3(1, 0, 1), surveyor.position);

        Game.ClickOn(new Vector3(1, 0, 1));
        Assert.Equal(SurveyorDeploy.DeployState.deployed, Deploy.DepState);
        GameObject mainCamera = GameObject.Find("Main Camera");
        // The || makes this fail if either the camera or the listener is still enabled after
        // deploying.
        Assert.False(mainCamera.GetComponent<Camera>().enabled || mainCamera.GetComponent<AudioListener>().enabled);
        Transform fps = GameObject.Find("RushFPSPlayer").transform;
        Assert.Null(fps.parent);
        // The player is moved to the scene root and will respawn at the surveyor's second child,
        // which itself stays inactive.
        Assert.Same(surveyor.GetChild(1), fps.GetComponent<SurveyorRespawn>().spawnPoint);
        Assert.False(surveyor.GetChild(1).gameObject.activeSelf);
        Assert.True(surveyor.GetComponent<StayOnRoad>().enabled);
        foreach (Vector3 v in Game.Find<MeshFilter>("Ground").mesh.vertices) Assert.Equal(0, v.y);

        Game.Key(KeyCode.Tab);
        Assert.True(mainCamera.GetComponent<Camera>().enabled && mainCamera.GetComponent<AudioListener>().enabled);
        // Unity's overloaded == reports destroyed objects as null, so this checks that Tab
        // destroyed both the surveyor and the player.
        Assert.True(surveyor == null && fps == null);
        Assert.Equal(SurveyorDeploy.DeployState.standby, Deploy.DepState);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void TheKeyOrEscapeCancelsPlacement()
    {
        Game.Load();
        // The first Alpha3 press starts placement and spawns a surveyor; a second press toggles
        // placement off again.
        Game.Key(KeyCode.Alpha3);
        Assert.NotNull(GameObject.Find("Surveyor"));
        Game.Key(KeyCode.Alpha3);
        Assert.Null(GameObject.Find("Surveyor"));
        Assert.Equal(SurveyorDeploy.DeployState.standby, Deploy.DepState);
        Game.Key(KeyCode.Alpha3);
        // Escape also cancels a placement started with the key.
        Game.Key(KeyCode.Escape);
        Assert.Null(GameObject.Find("Surveyor"));
    }

    [Fact]
    public void WithNothingBelowTheGroundCheckShowsBadAndAClickDoesNotDeploy()
    {
        Game.Load();
        Game.Key(KeyCode.Alpha3);
        GameObject surveyor = GameObject.Find("Surveyor");
        // The ground check sits on the surveyor's third child and starts out grounded, showing
        // matGood.
        SurveyorDeployGroundCheck check = surveyor.transform.GetChild(2).GetComponent<SurveyorDeployGroundCheck>();
        Assert.True(check.isGrounded);
        Assert.Same(check.matGood, check.GetComponent<MeshRenderer>().material);

        Game.MouseAt(new Vector3(5, 0, 0));
        // The surveyor is moved after the mouse move to a spot with nothing below it, so the click
        // that follows must leave the state at deploying.
        surveyor.transform.position = new Vector3(20, 0, 20);
        Game.Click(0);
        Assert.False(check.isGrounded);
        Assert.Same(check.matBad, check.GetComponent<MeshRenderer>().material);
        Assert.Equal(SurveyorDeploy.DeployState.deploying, Deploy.DepState);
    }

    [Fact]
    public void TheDeployedPlayerRespawnsBelowHeightKillAndTheDroneStaysOnTheGround()
    {
        Game.Load();
        Game.Key(KeyCode.Alpha3);
        Game.ClickOn(new Vector3(1, 0, 1));
        Rigidbody fps = Game.Find<Rigidbody>("RushFPSPlayer");
        // Dropping to y = -30 puts the player below the kill height. One frame later it is back at
        // (1, 0.5, 1), half a unit above the clicked point, with all motion cleared.
        fps.transform.position = new Vector3(0, -30, 0);
        fps.angularVelocity = Vector3.one;
        Host.Frame();
        Assert.Equal(new Vector3(1, 0.5f, 1), fps.transform.position);
        Assert.True(fps.velocity == Vector3.zero && fps.angularVelocity == Vector3.zero);

        Transform surveyor = GameObject.Find("Surveyor").transform;
        // With an offset of 0.25, StayOnRoad must pull the surveyor from y = 3 down to 0.25 within
        // a single frame.
        surveyor.GetComponent<StayOnRoad>().offset = new Vector3(0, 0.25f, 0);
        surveyor.position = new Vector3(1, 3, 1);
        Host.Frame();
        Assert.Equal(new Vector3(1, 0.25f, 1), surveyor.position);
    }

    [Fact]
    public void AFastCarKillsTheFirstPersonPlayerAndASlowOneDoesNot()
    {
        // Builds a bare player instead of loading the level, so only the components added here
        // take part.
        Host.Reset();
        GameObject player = Game.Box("FPSPlayer", Vector3.zero, true);
        RushController rCon = player.AddComponent<RushController>();
        rCon.moveSpeed = 5;
        FPSPlayerDeath death = player.AddComponent<FPSPlayerDeath>();
        death.deadScreen = new GameObject("DeadScreen");
        death.deadScreen.SetActive(false);
        death.source = player.AddComponent<AudioSource>();
        death.deadClips = new[] { Level.Clip("scream", 1) };
        (death.deadHeight, death.killSpeed) = (1, 5);

        // With killSpeed 5 set above, the car made with -4 must not kill within 40 frames, while
        // the one made with -6 below must.
        Game.Car(new Vector3(0, 0, 3), -4);
        Host.Frame(40);
        Assert.False(death.deadScreen.activeSelf);

        Game.Car(new Vector3(0, 0, 3), -6);
        Host.Frame(40);
        Assert.True(death.deadScreen.activeSelf && death.source.isPlaying);
        // Death locks and disables the controller and zeroes its move speed.
        Assert.True(rCon.lockMovement && rCon.lockCamera && !rCon.enabled && rCon.moveSpeed == 0);
        // The body is laid at deadHeight and rolled 90 degrees about z. It is held there: moving
        // it to (1, 1, 1) is undone on the next frame.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
        Assert.Equal(90, player.transform.eulerAngles.z, 3);
        player.transform.position = Vector3.one;
        Host.Frame();
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    }

    [Fact]
    public void CLooksThroughTheCarUnderTheMouseUntilItIsGone()
    {
        Game.Load();
        new GameObject("CarViewer").AddComponent<FirstPersonCarView>();
        GameObject car = Game.Car(new Vector3(-1, 1, 1));
        Game.MouseAt(car.transform.position);
        // Pressing C switches from the orbit camera to the camera on the first child of the car
        // under the mouse.
        Game.Key(KeyCode.C);
        Camera orbit = Game.Find<Camera>("Main Camera");
        Assert.False(orbit.enabled);
        Assert.True(car.transform.GetChild(0).GetComponent<Camera>().enabled);
        GameObject other = Game.Car(new Vector3(1, 1, 1));
        // The mouse is moved to the second car's screen point as the orbit camera sees it, so the
        // next C switches to that car's camera.
        Vector3 screen = orbit.WorldToScreenPoint(other.transform.position);
        Host.MoveMouse(screen.x, screen.y);
        Game.Key(KeyCode.C);
        Assert.True(other.transform.GetChild(0).GetComponent<Camera>().enabled);

        // Destroying the viewed car gives control back to the orbit camera within two frames.
        Object.Destroy(other);
        Host.Frame(2);
        Assert.True(orbit.enabled);
    }
}
