/*
 * Checks Player's terrain editing on the Ground mesh. Clicks raise or lower the centre vertices
 * and charge for them, and Shift or the big-raise toggle changes the step. Editing is blocked over
 * the toolbar and in the shooting mode that key 2 enters, and P places a RushController at the
 * mouse.
 */
using JTools;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static Mesh Ground => Game.Find<MeshFilter>("Ground").mesh;

    /// <summary>Every vertex at the grid's centre sits at height, every other one at 0.</summary>
    static void AssertCentre(float height)
    {
        // Only vertices at x = 0 and z = 0 may move; any other height means an edit spread beyond
        // the centre.
        foreach (Vector3 v in Ground.vertices)
            Assert.Equal(v.x == 0 && v.z == 0 ? height : 0, v.y, 4);
    }

    [Fact]
    public void ClicksRaiseAndLowerTheVerticesUnderTheMouseAndChargeForThem()
    {
        Game.Load();
        LevelScoring scoring = Game.Find<LevelScoring>("LevelSuccess");
        Game.MouseAt(Vector3.zero);

        Game.Click(0);
        AssertCentre(1);
        // Four centre vertices raised one unit at $10 each cost 40, and lowering them refunds it.
        Assert.Equal(4 * 10, scoring.spent);

        Game.Click(1);
        AssertCentre(0);
        Assert.Equal(0, scoring.spent);
    }

    [Fact]
    public void ShiftOrTheBigRaiseToggleMultipliesTheStep()
    {
        Game.Load();
        Game.MouseAt(Vector3.zero);

        Host.Press(KeyCode.LeftShift);
        Game.Click(0);
        // Shift makes the step 3; after release, a plain lower leaves 2.
        AssertCentre(3);
        Host.Release(KeyCode.LeftShift);
        Game.Click(1);
        AssertCentre(2);

        Game.Key(KeyCode.Alpha1);
        Assert.True(Game.Find<Button_Toolbar>("ToolButton_ToggleBigRaise").IsOn);
        Game.Click(1);
        AssertCentre(-1);
        // Spent follows the current height, not the clicks. The toggled step of 3 takes the centre
        // from 2 to -1, and four vertices one unit off cost 40.
        Assert.Equal(4 * 10, Game.Find<LevelScoring>("LevelSuccess").spent);
    }

    [Fact]
    public void NoEditWhileShootingOrOverTheToolbar()
    {
        Game.Load();
        Game.MouseAt(GameObject.Find("ToolButton_DeploySurveyor").transform.position);
        Game.Click(0);
        AssertCentre(0);

        Game.MouseAt(Vector3.zero);
        Game.Key(KeyCode.Alpha2);
        Game.Click(0);
        AssertCentre(0);
        Assert.Equal(0, Game.Find<LevelScoring>("LevelSuccess").spent);
    }

    [Fact]
    public void PPutsTheControllerJustAboveTheGroundUnderTheMouse()
    {
        Game.Load();
        Game.MouseAt(new Vector3(1, 0, -1));
        Game.Key(KeyCode.P);
        RushController placed = Game.Find<RushController>("RushPlayer(Clone)");
        // The controller is placed 0.1 above the ground point under the mouse.
        Assert.Equal(new Vector3(1, 0.1f, -1), placed.transform.position);
    }
}
