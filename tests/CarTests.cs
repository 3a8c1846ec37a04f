/*
 * Builds small physics scenes from bare rigidbodies and checks how each car component moves them
 * after stepping the host a set number of frames. Ground, Car and Evtenix are shared helpers: each
 * test starts with Host.Reset, then adds a flat ground, cars and the component under test, then
 * steps frames. Components that read their settings on enable are added to deactivated objects and
 * activated only after their fields are set. The 0.02 factors in the expected values are one
 * physics step.
 */
using UnityEngine;
using Xunit;

public class CarTests
{
    /// <summary>
    /// A 50 by 50 slab on the Ground layer; it spans x from -25 to 25, and the wheel test expects
    /// its top face at y 0.
    /// </summary>
    static void Ground()
    {
        GameObject ground = Game.Box("Ground", new Vector3(0, -0.5f, 0));
        ground.transform.localScale = new Vector3(50, 1, 50);
        ground.layer = LayerMask.NameToLayer("Ground");
    }

    /// <summary>
    /// Gravity is off so only the component under test changes the velocity; tests that want a fall
    /// switch it back on.
    /// </summary>
    static Rigidbody Car(Vector3 position, Vector3 velocity)
    {
        GameObject car = new GameObject("Car");
        car.transform.position = position;
        Rigidbody rb = car.AddComponent<Rigidbody>();
        (rb.useGravity, rb.velocity) = (false, velocity);
        return rb;
    }

    /// <summary>
    /// Expected rest height is 1 - 9.81 / (4 * 30) ≈ 0.918, where the springs carry the car's
    /// weight; 300 frames give the damper time to stop the bounce.
    /// </summary>
    [Fact]
    public void TheSuspensionSettlesADroppedCarAboveFlatGround()
    {
        Host.Reset();
        Ground();
        Rigidbody car = Car(new Vector3(0, 1.5f, 0), Vector3.zero);
        car.useGravity = true;
        SuspensionOnly suspension = car.gameObject.AddComponent<SuspensionOnly>();
        (suspension.springRate, suspension.damperRate) = (30, 5);
        Host.Frame(300);
        Assert.Equal(1 - 9.81f / (4 * 30), car.transform.position.y, 2);
        Assert.Equal(0, car.velocity.y, 2);
    }

    /// <summary>
    /// Springs and damper are zeroed so the suspension adds no force, and a flat torque curve of 1
    /// makes the steering response independent of speed.
    /// </summary>
    static CarTorqueEvtenix Evtenix(Vector3 position, Vector3 velocity)
    {
        CarTorqueEvtenix car = Car(position, velocity).gameObject.AddComponent<CarTorqueEvtenix>();
        (car.springRate, car.damperRate, car.minSpeed, car.forwardThrust) = (0, 0, 1, 10);
        car.torqueByVelocityCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(100, 1));
        return car;
    }

    [Fact]
    public void SteeringThrustDragAndThePushActOnlyOverGround()
    {
        Host.Reset();
        Ground();
        Rigidbody sideways = Evtenix(new Vector3(0, 0.5f, 0), new Vector3(2, 0, 0)).GetComponent<Rigidbody>();
        CarTorqueEvtenix forward = Evtenix(new Vector3(5, 0.5f, 0), new Vector3(0, 0, 5));
        Rigidbody still = Evtenix(new Vector3(10, 0.5f, 0), Vector3.zero).GetComponent<Rigidbody>();
        Rigidbody flying = Evtenix(new Vector3(-10, 5, 0), new Vector3(2, 0, 0)).GetComponent<Rigidbody>();
        CarTorque torque = Car(new Vector3(15, 0.5f, 0), Vector3.zero).gameObject.AddComponent<CarTorque>();
        (torque.minSpeed, torque.forwardMove, torque.torqueRayDist) = (1, 500, 1);
        Host.Frame();

        // One step of yaw equals the sideways speed times 0.01, and the x speed loses 2 * 0.02, so
        // 1.96 is left.
        Assert.Equal(0.02f, sideways.angularVelocity.y, 4);
        Assert.Equal(2 - 2 * 0.02f, sideways.velocity.x, 4);
        // The forward car gains the thrust curve's value at speed 5, times 5, over one step.
        Assert.Equal(5 + forward.thrustByVelocityCurve.Evaluate(5) * 5 * 0.02f, forward.GetComponent<Rigidbody>().velocity.z, 4);
        // A car at rest gains forwardThrust 10 over one 0.02 s step, so its z speed becomes 0.2,
        // given the default mass of 1.
        Assert.Equal(10 * 0.02f, still.velocity.z, 4);
        // At y 5 the car is off the ground, so its velocity and spin must stay exactly as set.
        Assert.True(flying.velocity == new Vector3(2, 0, 0) && flying.angularVelocity == Vector3.zero);
        // forwardMove 500 is scaled by the step twice here, giving 500 * 0.02 * 0.02 = 0.2.
        Assert.Equal(500 * 0.02f * 0.02f, torque.GetComponent<Rigidbody>().velocity.z, 4);
    }

    [Fact]
    public void RallyOnTheGroundAndTrailersAlwaysKeepOnlyPartOfTheSidewaysSpeed()
    {
        Host.Reset();
        Ground();
        // All three start with velocity (2, 1, 5); only the rally car is near the ground.
        Rigidbody rally = Car(new Vector3(0, 0.3f, 0), new Vector3(2, 1, 5)), flying = Car(new Vector3(5, 3, 0), new Vector3(2, 1, 5));
        Rigidbody trailer = Car(new Vector3(-5, 3, 0), new Vector3(2, 1, 5));
        RallyPhysics physics = rally.gameObject.AddComponent<RallyPhysics>();
        (physics.driftPercent, physics.minSpeed, physics.forwardThrust) = (0.5f, 10, 50);
        flying.gameObject.AddComponent<RallyPhysics>().driftPercent = 0.5f;
        trailer.gameObject.AddComponent<TrailerPhysics>().driftPercent = 0.5f;
        Host.Frame();
        // The sideways x speed is halved by driftPercent 0.5, y is dropped and z grows by 50 *
        // 0.02 = 1, so 5 becomes 6.
        Assert.Equal(new Vector3(1, 0, 6), rally.velocity);
        // A rally car in the air is left untouched.
        Assert.Equal(new Vector3(2, 1, 5), flying.velocity);
        // A trailer halves x and drops y even at height 3, but gains no forward speed.
        Assert.Equal(new Vector3(1, 0, 5), trailer.velocity);
    }

    [Fact]
    public void ASemiSpawnsItsTrailerHingedBehindAndSetsItsCentreOfMass()
    {
        Host.Reset();
        GameObject prefab = Host.Prefab("Trailer");
        prefab.AddComponent<Rigidbody>().useGravity = false;
        prefab.AddComponent<HingeJoint>();
        Rigidbody tractor = Car(Vector3.zero, new Vector3(3, 0, 0));
        // The tractor stays inactive while the hitch and centre-of-mass transforms are wired, so
        // both components see their fields when it is activated.
        tractor.gameObject.SetActive(false);
        tractor.transform.eulerAngles = new Vector3(0, 90, 0);
        SemiSpawner semi = tractor.gameObject.AddComponent<SemiSpawner>();
        (semi.trailer, semi.spawnPos) = (prefab, new GameObject("Hitch").transform);
        semi.spawnPos.parent = tractor.transform;
        semi.spawnPos.localPosition = new Vector3(0, 0, -2);
        SetCenterOfGravity cog = tractor.gameObject.AddComponent<SetCenterOfGravity>();
        cog.cogTr = new GameObject("Cog").transform;
        cog.cogTr.parent = tractor.transform;
        cog.cogTr.localPosition = new Vector3(0, -0.5f, 0.2f);
        tractor.gameObject.SetActive(true);
        // The centre of mass is applied on activation, before any frame runs.
        Assert.Equal(cog.cogTr.localPosition, tractor.centerOfMass);

        // The trailer only appears after a frame, at the hitch 2 units behind the tractor.
        Host.Frame();
        Rigidbody trailer = Game.Find<Rigidbody>("Trailer(Clone)");
        Assert.Equal(semi.spawnPos.position, trailer.transform.position);
        // The trailer copies the tractor's yaw of 90 and, below, its velocity (3, 0, 0).
        Assert.Equal(90, trailer.transform.eulerAngles.y, 3);
        Assert.Same(tractor, trailer.GetComponent<HingeJoint>().connectedBody);
        Assert.Equal(new Vector3(3, 0, 0), trailer.velocity);
    }

    [Fact]
    public void AWheelSitsOnTheGroundUnderItsRayOrEasesBack()
    {
        Host.Reset();
        Ground();
        // The ray origin sits at local (0.5, 0, 1) and is pitched 90 degrees so it points straight
        // down.
        Transform car = new GameObject("Car").transform;
        car.position = new Vector3(0, 1, 0);
        Transform rayNull = new GameObject("RayNull").transform;
        rayNull.parent = car;
        (rayNull.localPosition, rayNull.eulerAngles) = (new Vector3(0.5f, 0, 1), new Vector3(90, 0, 0));
        GameObject wheel = new GameObject("Wheel");
        wheel.transform.parent = car;
        wheel.transform.localPosition = new Vector3(0.5f, -0.2f, 1);
        CarWheels wheels = wheel.AddComponent<CarWheels>();
        (wheels.rayNull, wheels.rayDistance, wheels.returnSpeed) = (rayNull, 2, 0.5f);
        // With the car at y 1 the ray hits the ground at y 0, so the wheel snaps to the hit point.
        Host.Frame();
        Assert.Equal(new Vector3(0.5f, 0, 1), wheel.transform.position);
        // Raised to y 5, the ray of length 2 misses the ground.
        car.position = new Vector3(0, 5, 0);
        Host.Frame();
        // The wheel eases back from local y -1 toward its rest y of -0.2 by returnSpeed 0.5: -1 +
        // 0.8 * 0.5 = -0.6.
        Assert.Equal(-0.6f, wheel.transform.localPosition.y, 4);
    }

    [Fact]
    public void LeetJumpPushesUpOffTheGroundEdgeAndWaitsToLand()
    {
        Host.Reset();
        Ground();
        // The second car sits at x 30, past the ground's edge at x 25, with nothing under it.
        Rigidbody grounded = Car(new Vector3(0, 1, 0), Vector3.zero), car = Car(new Vector3(30, 5, 0), Vector3.zero);
        foreach (Rigidbody rb in new[] { grounded, car })
        {
            LeetJump jump = rb.gameObject.AddComponent<LeetJump>();
            (jump.jumpRay, jump.landRay, jump.jumpVelocity) = (rb.transform, new GameObject("LandRay").transform, 100);
            jump.landRay.parent = rb.transform;
            jump.landRay.localPosition = new Vector3(0, -0.5f, 0);
        }
        // Only the car with no ground below is pushed, and it ends with an upward speed of 2.
        Host.Frame(2);
        Assert.Equal(2, car.velocity.y, 4);
        Assert.Equal(Vector3.zero, grounded.velocity);

        // After the push the car waits to land, so clearing its speed must leave it at rest for
        // the next 10 frames.
        car.velocity = Vector3.zero;
        Host.Frame(10);
        Assert.Equal(Vector3.zero, car.velocity);
        // A box under the land ray gives the car a landing, after which it can be pushed up again.
        Game.Box("Landing", new Vector3(30, 4, 0));
        Host.Frame(20);
        Assert.Equal(2, car.velocity.y, 4);
    }

    [Fact]
    public void CarsBelowHeightKillAreDestroyedOrPutBack()
    {
        Host.Reset();
        // Each component records the position and rotation it starts with, so the starting pose is
        // set before the cars are moved below heightKill.
        Rigidbody lost = Car(Vector3.zero, Vector3.zero), back = Car(new Vector3(1, 2, 3), Vector3.zero);
        back.transform.eulerAngles = new Vector3(0, 45, 0);
        lost.gameObject.AddComponent<CarHeightKill>().heightKill = -5;
        CarHeightKill kill = back.gameObject.AddComponent<CarHeightKill>();
        (kill.heightKill, kill.respawnAtStart) = (-5, true);
        lost.transform.position = back.transform.position = new Vector3(0, -6, 0);
        (back.velocity, back.angularVelocity) = (Vector3.down, Vector3.one);
        Host.Frame();
        // A destroyed Unity object compares equal to null.
        Assert.True(lost == null);
        // respawnAtStart puts the car back at its recorded pose and clears both velocities.
        Assert.Equal(new Vector3(1, 2, 3), back.transform.position);
        Assert.Equal(45, back.transform.eulerAngles.y, 3);
        Assert.True(back.velocity == Vector3.zero && back.angularVelocity == Vector3.zero);
    }

    [Fact]
    public void AHighwayCarWaitsThenDrivesAlongItsForwardAndLoops()
    {
        Host.Reset();
        Transform car = new GameObject("HighwayCar").transform;
        car.eulerAngles = new Vector3(0, 90, 0);
        HighywayCar highway = car.gameObject.AddComponent<HighywayCar>();
        (highway.startWait, highway.moveSpeed, highway.endPos, highway.myAxis) = (0.5f, 10, 3, HighywayCar.axis.x);
        // 24 frames are 0.48 s, just under startWait 0.5, so the car has not moved.
        Host.Frame(24);
        Assert.Equal(Vector3.zero, car.position);
        Host.Frame(10);
        // At yaw 90 the forward axis is +x, so z must not change.
        Assert.True(car.position.x > 1 && System.MathF.Abs(car.position.z) < 1e-4f);
        // Within 8 more frames the car passes endPos 3 and loops back near the start.
        Host.Frame(8);
        Assert.True(car.position.x < 1);

        Transform reverse = new GameObject("ReverseCar").transform;
        reverse.eulerAngles = new Vector3(0, -90, 0);
        HighywayCar back = reverse.gameObject.AddComponent<HighywayCar>();
        (back.moveSpeed, back.endPos, back.isReverse) = (10, -3, true);
        // The reverse car faces -x and loops once x passes endPos -3.
        Host.Frame(14);
        Assert.InRange(reverse.position.x, -3, -1);
        Host.Frame(3);
        Assert.InRange(reverse.position.x, -1, 0);
    }

    [Fact]
    public void TheEngineSoundStartsSilentAtTheCarsSpeedAndFadesIn()
    {
        Host.Reset();
        Rigidbody car = Car(Vector3.zero, new Vector3(0, 0, 4));
        // Kept inactive until both sound components are added, so they can find each other when
        // enabled.
        car.gameObject.SetActive(false);
        RealisticEngineSound sound = car.gameObject.AddComponent<RealisticEngineSound>();
        sound.masterVolume = 0.005f;
        car.gameObject.AddComponent<CarEngineController>().multiplier = 100;
        car.gameObject.SetActive(true);
        Host.Frame(3);
        // Speed 4 times multiplier 100 gives 400 RPM, while the volume still starts at 0.
        Assert.True(sound.masterVolume == 0 && sound.engineCurrentRPM == 400);
        Host.Frame(3);
        // The volume climbs toward the 0.005 set earlier, 0.003 after 6 frames, and holds there.
        Assert.Equal(0.003f, sound.masterVolume, 5);
        Host.Frame(10);
        Assert.Equal(0.005f, sound.masterVolume, 5);

        AudioSource engine = car.gameObject.AddComponent<AudioSource>();
        engine.volume = 0;
        CarSounds sounds = car.gameObject.AddComponent<CarSounds>();
        (sounds.engineSource, sounds.engDelta, sounds.engMax) = (engine, 0.5f, 0.3f);
        Host.Frame(10);
        // The volume rises by engDelta 0.5 per second: 10 frames * 0.02 * 0.5 = 0.1.
        Assert.Equal(0.1f, engine.volume, 4);
        Host.Frame(50);
        // The rise stops at engMax 0.3.
        Assert.InRange(engine.volume, 0.3f, 0.31f);
    }

    [Fact]
    public void ImpactsAfterTheFirstPlayByRelativeSpeedAndOnlySmallOnesCutIn()
    {
        Host.Reset();
        GameObject car = Game.Box("Car", Vector3.zero, true);
        CarImpactSounds impacts = car.AddComponent<CarImpactSounds>();
        impacts.source = car.AddComponent<AudioSource>();
        (impacts.smallHits, impacts.mediumHits, impacts.bigHits) = (new[] { Level.Clip("small", 1) }, new[] { Level.Clip("medium", 1) }, new[] { Level.Clip("big", 10) });
        (impacts.smallHitThres, impacts.medHitThres, impacts.bigHitThres) = (1, 5, 10);
        Rigidbody wall = Game.Box("Wall", new Vector3(0, 0, 10), true).GetComponent<Rigidbody>();
        wall.isKinematic = true;
        // Pushes the kinematic wall into the car at the given closing speed for one frame, then
        // moves it away; a sound counts only if it started within the last 0.03 s, roughly one
        // frame.
        bool Hit(float speed)
        {
            wall.velocity = new Vector3(0, 0, -speed);
            wall.transform.position = new Vector3(0, 0, 0.5f);
            Host.Frame();
            wall.transform.position = new Vector3(0, 0, 10);
            bool played = impacts.source.isPlaying && impacts.source.time < 0.03f;
            Host.Frame();
            return played;
        }
        // Retries the hit because not every hit plays; returns the clip of the first one that
        // does, or null.
        AudioClip Played(float speed, int tries = 40)
        {
            for (int i = 0; i < tries; i++) if (Hit(speed)) return impacts.source.clip;
            return null;
        }

        // The very first impact never plays.
        Assert.False(Hit(12));
        // 12 reaches bigHitThres 10, so the big clip plays.
        Assert.Equal("big", Played(12).name);
        // Right after the 10-second big clip starts, ten tries at speed 3 play nothing.
        Assert.Null(Played(3, 10));
        // A medium hit either reports the big clip or leaves it in place, so the name is checked
        // either way.
        Assert.Equal("big", Played(7)?.name ?? impacts.source.clip.name);
        Assert.Equal("small", Played(3).name);
        impacts.source.Stop();
        // With the source stopped, speed 7 lies between medHitThres 5 and bigHitThres 10 and plays
        // the medium clip.
        Assert.Equal("medium", Played(7).name);

        int plays = 0;
        // The source is stopped after every try; only some small hits play, 40 to 80 of 100.
        for (int i = 0; i < 100; i++, impacts.source.Stop()) if (Hit(3)) plays++;
        Assert.InRange(plays, 40, 80);
    }
}
