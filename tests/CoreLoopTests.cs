/*
 * Drives the loaded level through its play loop. Terrain clicks show up in the score text, the
 * shooter launches painted cars, and goal zones count and decay. A win opens a panel whose Next
 * button records profit and opens the map, and a camera view follows the newest car. Every test
 * starts from Game.Load and steps time with Host.Frame. The expected numbers take one frame as
 * 0.02 s, so the asserts depend on how many frames run between calls. LevelSuccess's static
 * results and the ES3 save are read after the scene changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreLoopTests
{
    /// <summary>
    /// Looked up by name on each access, so after a scene reload it finds the new level's
    /// container.
    /// </summary>
    static Transform Cars => GameObject.Find("CarContainer").transform;

    /// <summary>A car from the shooter's prefab, sliding along +z at 10 through the goal zone's x.</summary>
    static GameObject SendCar()
    {
        GameObject car = Game.Car(new Vector3(7, 0, -3), 10);
        // Twenty frames, 0.4 s at speed 10, carry the car 4 units along z before the caller reads
        // the zone.
        Host.Frame(20);
        return car;
    }

    static void NextClicked()
    {
        Game.ClickOn("NextButton");
        Host.Frame(30);
    }

    [Fact]
    public void TheScoreTextShowsBudgetAndSpentWithEachVertexRoundedOnItsOwn()
    {
        Game.Load();
        TextMeshProUGUI text = Game.Find<TextMeshProUGUI>("ScoreText");
        Assert.Equal("Budget $1000\nSpent $0", text.text);
        // A step of 0.3 and a cost multiplier of 1 make rounding visible in the text.
        Game.Find<Player>("Player").raiseAmount = 0.3f;
        Game.Find<LevelScoring>("LevelSuccess").distanceCostMultiplier = 1;
        Game.MouseAt(Vector3.zero);

        // The totals fit four vertices under the mouse. After one click each sits at 0.3 and
        // rounds to 0, so $0 shows, whereas rounding the 1.2 total would give $1. After two clicks
        // each 0.6 rounds to 1, giving $4.
        Game.Click(0);
        Assert.Equal("Budget $1000\nSpent $0", text.text);
        Game.Click(0);
        Assert.Equal("Budget $1000\nSpent $4", text.text);
    }

    [Fact]
    public void TheShooterLaunchesAPaintedCarEachIntervalAfterItsDelay()
    {
        Game.Load();
        CarShooter shooter = Game.Find<CarShooter>("CarShooter");
        int frames = 1;
        // frames ends one above the number of frames stepped. At 0.02 s a frame, the 0.98–1.04 s
        // window admits 49 to 52, about a one-second delay.
        for (; Cars.childCount == 0; frames++) Host.Frame();
        Assert.InRange(frames * Host.frameTime, 0.98f, 1.04f);

        GameObject car = Cars.GetChild(0).gameObject;
        Assert.Equal("Corolla", car.name);
        Assert.Equal(shooter.transform.position, car.transform.position);
        Host.Frame();
        // One frame after launch the z velocity is 250 × 0.02 = 5.
        Assert.Equal(250 * 0.02f, car.GetComponent<Rigidbody>().velocity.z, 3);
        MeshRenderer[] parts = car.GetComponent<CarPaint>().mesh;
        // Both renderers share one material taken from the prefab's paint list.
        Assert.Contains(parts[0].material, shooter.cars[0].GetComponent<CarPaint>().paints);
        Assert.Same(parts[0].material, parts[1].material);

        // 50 more frames, 1 s, bring the second launch.
        Host.Frame(50);
        Assert.Equal(2, Cars.childCount);
    }

    [Fact]
    public void DoubleSpeedDoublesTheLaunch()
    {
        Game.Load();
        GameObject second = new GameObject("FastShooter");
        // Kept inactive while the component is added and its fields set, so Unity runs none of its
        // start-up code before they are in place.
        second.SetActive(false);
        CarShooter shooter = second.AddComponent<CarShooter>();
        (shooter.cars, shooter.shotSpeed, shooter.timeBetweenShots, shooter.doubleSpeed) = (Game.Find<CarShooter>("CarShooter").cars, 100, 5, true);
        second.SetActive(true);
        // In two frames the scene's own shooter, with its one-second delay, has launched nothing,
        // so child 0 is this shooter's car: 2 × 100 × 0.02 = 4.
        Host.Frame(2);
        Assert.Equal(2 * 100 * 0.02f, Cars.GetChild(0).GetComponent<Rigidbody>().velocity.z, 3);
    }

    [Fact]
    public void AZoneCountsEachCarOnceUpToItsWinScoreAndPlaysAClipOnIt()
    {
        Game.Load();
        // With the scene's shooter off, only cars from SendCar reach the zone.
        Game.Find<CarShooter>("CarShooter").enabled = false;
        SuccessZone zone = Game.Find<SuccessZone>("GoalZone");
        TextMeshProUGUI text = Game.Find<TextMeshProUGUI>("ZoneText");
        Assert.Equal("0/2", text.text);
        Assert.Equal(1, text.faceColor.a);

        GameObject car = SendCar();
        Assert.Equal("1/2", text.text);
        Assert.True(car.GetComponent<CarHasHitGoal>().hasHitGoal);
        Assert.Same(zone.clips[0], car.GetComponent<AudioSource>().clip);
        Assert.True(car.GetComponent<AudioSource>().isPlaying);
        Assert.False(zone.ScoreIsWin);

        // Three cars still read 2/2, because the score is capped at winScore.
        SendCar();
        SendCar();
        Assert.Equal("2/2", text.text);
        Assert.True(zone.ScoreIsWin);
    }

    [Fact]
    public void AZoneScoreDecaysEachIntervalButNotBelowZero()
    {
        Game.Load();
        Game.Find<CarShooter>("CarShooter").enabled = false;
        SuccessZone zone = Game.Find<SuccessZone>("GoalZone");
        (zone.timeUntilScoreDec, zone.scoreDecreasePerTick, zone.winScore) = (1, 5, 9);
        // With 5 taken off every 1 s and a win score of 9, two cars leave 2/9.
        SendCar();
        SendCar();
        Assert.Equal("2/9", Game.Find<TextMeshProUGUI>("ZoneText").text);
        // The 45 frames plus the 40 spent sending cars pass a 1 s tick, and 2 minus 5 is held at 0
        // rather than -3.
        Host.Frame(45);
        Assert.Equal("0/9", Game.Find<TextMeshProUGUI>("ZoneText").text);
    }

    [Fact]
    public void WinningShowsTheResultAndNextRecordsTheProfitAndLoadsTheMap()
    {
        Game.Load();
        SpriteRenderer fade = Game.Find<SpriteRenderer>("Fade");
        // The expected alpha is full opacity less 0.02 for each of two frames.
        Assert.Equal(1 - 2 * 0.02f, fade.color.a, 4);
        Game.MouseAt(Vector3.zero);
        Game.Click(0);
        Assert.False(GameObject.Find("NextButton") != null);

        // 150 frames, 3 s, win the level, and one click on four vertices at $10 each shows as $40
        // spent.
        Host.Frame(150);
        Assert.Equal(0, fade.color.a);
        Assert.Equal("00:02", Game.Find<TextMesh>("CompletionTime").text);
        Assert.Equal("$1000", Game.Find<TextMesh>("Budget").text);
        Assert.Equal("$40", Game.Find<TextMesh>("Spent").text);
        Transform next = GameObject.Find("NextButton").transform;
        float scale = next.localScale.x;
        Host.Frame(10);
        Assert.True(next.localScale.x > scale);

        NextClicked();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Budget minus spent, 1000 - 40 = 960, is kept in the static dictionaries and saved under
        // levelScores.
        Assert.True(LevelSuccess.levelsCompleted[Level.Name]);
        Assert.Equal(960, LevelSuccess.levelScores[Level.Name]);
        Assert.Equal(960, ES3.Load("levelScores", new Dictionary<string, int>())[Level.Name]);

        // Replaying with nothing spent records 1000.
        SceneManager.LoadScene(Level.Name);
        Host.Frame(150);
        NextClicked();
        Assert.Equal(1000, LevelSuccess.levelScores[Level.Name]);
    }

    [Fact]
    public void TheCarViewFollowsTheNewestCarAndAClickEnlargesIt()
    {
        Game.Load();
        // 160 frames, 3.2 s, give three launches at about 1, 2 and 3 s.
        Host.Frame(160);
        CompletionPanel panel = Game.Find<CompletionPanel>("CompletionPanel");
        Assert.Equal(3, Cars.childCount);
        // Only the newest car, child 2, is checked: its child camera must be on and drawing into
        // the panel's render texture.
        Camera view = Cars.GetChild(2).GetChild(0).GetComponent<Camera>();
        Assert.True(view.enabled);
        Assert.Same(panel.rendTex, view.targetTexture);

        Transform carView = GameObject.Find("CarView").transform;
        Game.MouseAt(carView.position);
        Game.Click(0);
        Host.Frame(20);
        // One click scales the view to 2 at local (0, 1, 0) and hides the panel text. A second
        // click brings scale 1 and the text back, and 20 frames let each change settle.
        Assert.Equal(2, carView.localScale.x, 2);
        Assert.Equal(new Vector3(0, 1, 0), carView.localPosition);
        Assert.False(panel.textContainer.activeSelf || panel.levelName.gameObject.activeSelf);

        Game.MouseAt(carView.position);
        Game.Click(0);
        Host.Frame(20);
        Assert.Equal(1, carView.localScale.x, 2);
        Assert.True(panel.textContainer.activeSelf && panel.levelName.gameObject.activeSelf);
    }
}
