/*
 * Builds minimal tire-swing scenes from code after Host.Reset and steps frames to check mounting,
 * pushing, dismounting, landing and the rope line. The first test is one continuous sequence. A
 * trigger side with a TireSwingColliderMessenger mounts the player onto the TireSwing, forward
 * input pushes the tire, and Jump throws the player off. A floor under the player then restores
 * the controller. The same side does not remount the player until it has been away for a while.
 */
using JTools;
using UnityEngine;
using Xunit;

public class TireSwingTests
{
    [Fact]
    public void APlayerRunningIntoTheTireRidesItPushesItAndJumpsOff()
    {
        Host.Reset();
        GameObject tire = new GameObject("TireSwing");
        Rigidbody tireBody = tire.AddComponent<Rigidbody>();
        tireBody.useGravity = false;
        TireSwing swing = tire.AddComponent<TireSwing>();
        (swing.leftOffset, swing.playerSetMass, swing.forMult, swing.dismJumpVel) = (new Vector3(-1, 0, 0), 0.1f, 10, 50);
        GameObject side = Game.Box("LeftSide", new Vector3(-1, 0, 0), false, tire.transform);
        side.GetComponent<BoxCollider>().isTrigger = true;
        TireSwingColliderMessenger messenger = side.AddComponent<TireSwingColliderMessenger>();
        (messenger.tSwing, messenger.isLeft) = (swing, true);

        GameObject player = Game.Box("Player", new Vector3(-4, 0, 0));
        player.tag = "Player";
        new GameObject("Look").transform.parent = player.transform;
        Rigidbody body = player.AddComponent<Rigidbody>();
        (body.useGravity, body.velocity) = (false, new Vector3(2, 0, 0));
        RushController rCon = player.AddComponent<RushController>();
        rCon.moveSpeed = 5;

        Host.Frame(60);
        Assert.Same(tire.transform, player.transform.parent);
        Assert.Equal(swing.leftOffset, player.transform.localPosition);
        Assert.True(body.isKinematic && !body.detectCollisions && body.mass == 0.1f);
        Assert.True(rCon.lockCamera && rCon.moveSpeed == 0);
        // 2 * 50 * 0.02 evaluates to 2, the same as the player's incoming speed along x.
        Assert.Equal(2 * 50 * 0.02f, tireBody.velocity.x, 3);

        Host.SetAxis("Vertical", 1);
        Host.Frame(5);
        // With forMult 10, five frames of forward input are expected to give the tire 4 * 10 *
        // 0.02 = 0.8 along z.
        Assert.Equal(4 * 10 * 0.02f, tireBody.velocity.z, 3);
        Host.SetAxis("Vertical", 0);

        Host.PressButton("Jump");
        Host.Frame(2);
        Assert.Null(player.transform.parent);
        Assert.True(!body.isKinematic && body.detectCollisions && body.mass == 1 && rCon.moveSpeed == 5 && !rCon.enabled && !rCon.lockCamera);
        // The player leaves with twice the tire's z velocity. Its y velocity is dismJumpVel times
        // 0.02 less one frame of gravity: 1 - 0.1962 = 0.8038.
        Assert.Equal(2 * tireBody.velocity.z, body.velocity.z, 3);
        Assert.Equal(50 * 0.02f - 9.81f * 0.02f, body.velocity.y, 3);

        // Freezing the body and placing a floor 0.55 below lets the landing check find ground. It
        // re-enables the controller and then removes its TireSwingLandingReenabler.
        body.isKinematic = true;
        Game.Box("Floor", player.transform.position + new Vector3(0, -0.55f, 0));
        Host.Frame();
        Assert.True(rCon.enabled);
        Assert.Null(player.GetComponent<TireSwingLandingReenabler>());

        // Returning to the side at once does not remount the player; after 30 frames away it does.
        player.transform.position = side.transform.position;
        Host.Frame(20);
        Assert.Null(player.transform.parent);
        player.transform.position = new Vector3(-9, 9, 0);
        Host.Frame(30);
        player.transform.position = side.transform.position;
        Host.Frame();
        Assert.Same(tire.transform, player.transform.parent);
    }

    [Fact]
    public void TheRushControllerComesBackOverGroundThatIsNoTireAndTheRopeFollows()
    {
        Host.Reset();
        GameObject player = new GameObject("Player");
        RushController rCon = player.AddComponent<RushController>();
        rCon.enabled = false;
        player.AddComponent<TireSwingRushEnabler>();
        // Ground 0.7 below on the Tire layer keeps the controller off; once the layer is reset to
        // 0, the enabler turns it back on.
        GameObject below = Game.Box("Below", new Vector3(0, -0.7f, 0));
        below.layer = LayerMask.NameToLayer("Tire");
        Host.Frame();
        Assert.False(rCon.enabled);
        below.layer = 0;
        Host.Frame();
        Assert.True(rCon.enabled);

        GameObject rope = new GameObject("Rope");
        LineRenderer line = rope.AddComponent<LineRenderer>();
        line.SetPosition(1, Vector3.down);
        // The rope's first point follows the attached transform each frame, while its second point
        // is left unchanged.
        rope.AddComponent<TireSwingRope>().attachTr = player.transform;
        player.transform.position = new Vector3(1, 2, 3);
        Host.Frame();
        Assert.Equal(new Vector3(1, 2, 3), line.GetPosition(0));
        Assert.Equal(Vector3.down, line.GetPosition(1));
    }
}
