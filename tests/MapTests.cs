/*
 * Builds three scenes in code and registers them in order, so the title menu is build index 0, the
 * level-select map 1 and the level 2. The hand cursor moves a gimbal over level nodes to select,
 * deselect and enter them. Menu buttons act by name, and level buttons unlock their children.
 * Progress lives both in LevelSuccess's static dictionaries and in ES3 saves. Load resets the host
 * and clears those dictionaries each time, since they survive scene changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    /// <summary>
    /// Three distinct materials whose identity shows which state a node's box is in.
    /// </summary>
    static readonly Material unlocked = new Material(), locked = new Material(), complete = new Material();

    static GameObject Button(string name, Transform parent, float x)
    {
        GameObject b = Game.Box(name, new Vector3(x, 0, 0), false, parent);
        // Substring(7) drops the seven-letter "Button_" prefix, so Button_Play is labelled Play.
        b.AddComponent<TextMesh>().text = name.Substring(7);
        b.AddComponent<MainMenuButton>();
        return b;
    }

    /// <summary>Scene 0: the title and the main menu, seen by a camera looking along +z.</summary>
    static void Menu()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        MainMenuController menu = new GameObject("Menu").AddComponent<MainMenuController>();
        (menu.topLayer, menu.playLayer) = (new GameObject("Top"), new GameObject("Play"));
        string[] top = { "Button_Play", "Button_Continue", "Button_Quit", "Button_Discord", "Button_Twitter" };
        // The five top buttons sit at x = -4, -2, 0, 2 and 4.
        for (int i = 0; i < top.Length; i++) Button(top[i], menu.topLayer.transform, i * 2 - 4);
        Button("Button_Back", menu.playLayer.transform, -4);
        Button("Button_Versus", menu.playLayer.transform, -2).GetComponent<MainMenuButton>().isComingSoon = true;
        // Only the top layer is active at first; the Play layer opens later.
        menu.playLayer.SetActive(false);
        new GameObject("Money").AddComponent<TextMesh>().text = "$0";
        GameObject.Find("Money").AddComponent<MoneyCalculator>();
        Game.Box("Title", new Vector3(0, 3, 0)).AddComponent<TitleScreenBegin>();
    }

    static LevelNode Node(string scene, Vector3 position, bool byDefault, Transform child)
    {
        LevelNode node = new GameObject("Node_" + scene).AddComponent<LevelNode>();
        node.transform.position = position;
        (node.levelSceneName, node.levelDisplayName, node.budget, node.unlockedByDefault, node.child1Tr) = (scene, scene + " Hills", 500, byDefault, child);
        (node.levelUnlockedMat, node.levelLockedMat, node.levelCompleteMat) = (unlocked, locked, complete);
        // The box is the node's first child, so the line later drawn to a child node becomes child
        // 1.
        node.box = Game.Box("Box", Vector3.zero, false, node.transform);
        node.box.tag = "LevelNode";
        node.box.AddComponent<MeshRenderer>();
        node.levelModel = new GameObject("Model");
        // The model stays hidden until the node is selected.
        node.levelModel.SetActive(false);
        node.mapInfoPanel = new GameObject("InfoPanel");
        node.mapInfoText = node.mapInfoPanel.AddComponent<TextMesh>();
        node.camPos = new GameObject("CamPos").transform;
        // The camera spot lies 3 units in front of the node along -z, where the render camera
        // settles after selection.
        node.camPos.position = position + new Vector3(0, 0, -3);
        node.linePr = Host.Prefab("Line");
        node.linePr.AddComponent<LineRenderer>();
        return node;
    }

    /// <summary>Scene 1: the level-select map, the level's node unlocked with a locked child node.</summary>
    static void Map()
    {
        // Level_B is locked by default and hangs off the level's node as its child, 3 units to the
        // right.
        LevelNode next = Node("Level_B", new Vector3(3, 0, 0), false, null);
        Node(Level.Name, Vector3.zero, true, next.transform);
        HandController hand = new GameObject("Hand").AddComponent<HandController>();
        hand.gameObject.AddComponent<AudioSource>();
        (hand.moveSpeed, hand.returnLerpSpeed, hand.rendCamSpeed, hand.moveThreshold, hand.targetLerpSpeed) = (1, 0.5f, 1, 0.5f, 0.5f);
        (hand.minX, hand.maxX, hand.minY, hand.maxY) = (-3, 3, -3, 3);
        // Speeds of 1 and 0.5 and bounds of ±3 set the worked numbers in the hand tests.
        hand.moveClips = new[] { Level.Clip("move", 1) };
        hand.rendGimTr = new GameObject("Gimbal").transform;
        // The gimbal starts at z = -10, the position kept when nothing is saved.
        hand.rendGimTr.position = new Vector3(0, 0, -10);
        hand.renderCamTr = new GameObject("RenderCamera").transform;
        hand.renderCamTr.parent = hand.rendGimTr;
        hand.renderCamTr.localPosition = Vector3.zero;
        hand.uiSound = new GameObject("UISounds").AddComponent<UISounds>();
        hand.uiSound.source = hand.uiSound.gameObject.AddComponent<AudioSource>();
        (hand.uiSound.selectNode, hand.uiSound.selectLockedNode, hand.uiSound.deselectNode) = (Level.Clip("select", 1), Level.Clip("locked", 1), Level.Clip("deselect", 1));
        hand.pcCursor = new GameObject("PCCursor");
    }

    static void Load(int scene)
    {
        Host.Reset();
        LevelSuccess.levelsCompleted.Clear();
        LevelSuccess.levelScores.Clear();
        Host.AddScene("TitleScreen", Menu);
        Host.AddScene("LevelSelect", Map);
        Host.AddScene(Level.Name, Level.Build);
        // Indices follow registration order, and one frame is stepped so each test begins in a
        // running scene.
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    [Fact]
    public void TheHandSelectsAnUnlockedNodeDeselectsAndEntersItsLevel()
    {
        Load(1);
        Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Gimbal").transform.position);
        // A saved camera spot makes the reloaded map start the gimbal there with the cursor
        // locked.
        ES3.Save("levelSelectCameraPosition", new Vector3(0, 0, -12));
        SceneManager.LoadScene(1);
        Host.Frame();
        HandController hand = Game.Find<HandController>("Hand");
        LevelNode node = Game.Find<LevelNode>("Node_" + Level.Name);
        Assert.Equal(new Vector3(0, 0, -12), hand.rendGimTr.position);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Host.SetAxis("Mouse X", 1);
        Host.Frame();
        // One frame at Mouse X 1 moves the hand 1 × 0.02. With the axis back at 0, the return lerp
        // of 0.5 halves that to 0.01.
        Assert.Equal(0.02f, hand.transform.position.x, 4);
        Assert.True(hand.source.isPlaying);
        Host.SetAxis("Mouse X", 0);
        Host.Frame();
        Assert.Equal(0.01f, hand.transform.position.x, 4);

        // The gimbal is put back over the level node at the origin, since mouse input also moves
        // it.
        hand.rendGimTr.position = new Vector3(0, 0, -12);
        Game.Click(0);
        Assert.Same(hand.uiSound.selectNode, hand.uiSound.source.clip);
        // Selecting swaps the box for the model, hides pcCursor, opens the info panel and plays
        // the select clip. The panel text is the display name plus the node's $500 budget.
        Assert.True(!node.box.activeSelf && node.levelModel.activeSelf && !hand.pcCursor.activeSelf && node.mapInfoPanel.activeSelf);
        Assert.Equal(Level.Name + " Hills\nBudget: $500", node.mapInfoText.text);
        Host.Frame(30);
        // After 30 frames the render camera has reached the node's camera spot.
        Assert.True(Vector3.Distance(node.camPos.position, hand.renderCamTr.position) < 0.01f);

        // A right click undoes all of it with the deselect clip.
        Game.Click(1);
        Assert.Same(hand.uiSound.deselectNode, hand.uiSound.source.clip);
        Assert.True(node.box.activeSelf && !node.levelModel.activeSelf && hand.pcCursor.activeSelf && !node.mapInfoPanel.activeSelf);

        Game.Click(0);
        hand.rendGimTr.position = new Vector3(0, 1, -12);
        // A second left click on the selected node loads its level and frees the cursor. The saved
        // map position stays (0, 0, -12), not the gimbal's later (0, 1, -12).
        Game.Click(0);
        Assert.Equal(Level.Name, SceneManager.GetActiveScene().name);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(new Vector3(0, 0, -12), ES3.Load("levelSelectCameraPosition", Vector3.zero));
    }

    [Fact]
    public void ALockedNodeOnlyPlaysItsSoundAndTheMapSavesOnQuitAndEscapes()
    {
        Load(1);
        HandController hand = Game.Find<HandController>("Hand");
        Host.SetAxis("Mouse X", -1);
        Host.Frame();
        // At Mouse X -1 the gimbal moves 1 unit a frame and stops at minX -3. Ten frames at +1
        // carry it to maxX 3.
        Assert.Equal(-1, hand.rendGimTr.position.x, 4);
        Host.Frame(5);
        Assert.Equal(-3, hand.rendGimTr.position.x, 4);
        Host.SetAxis("Mouse X", 1);
        Host.Frame(10);
        Assert.Equal(3, hand.rendGimTr.position.x, 4);
        Host.SetAxis("Mouse X", 0);
        // At x = 3 the click lands on locked Level_B: only the locked clip plays, and pcCursor
        // stays shown.
        Game.Click(0);
        Assert.Same(hand.uiSound.selectLockedNode, hand.uiSound.source.clip);
        Assert.True(hand.pcCursor.activeSelf);

        LevelSuccess.levelScores["Level_X"] = 7;
        // Quitting saves the gimbal position and the whole levelScores dictionary, including an
        // entry set directly in memory.
        Host.Quit();
        Assert.Equal(new Vector3(3, 0, -10), ES3.Load("levelSelectCameraPosition", Vector3.zero));
        Assert.Equal(7, ES3.Load("levelScores", new Dictionary<string, int>())["Level_X"]);

        Load(1);
        // Escape on the map returns to scene 0 with the cursor visible.
        Game.Key(KeyCode.Escape);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void NodesDrawLinesToTheirChildrenAndShowTheirLockState()
    {
        Load(1);
        LevelNode node = Game.Find<LevelNode>("Node_" + Level.Name), next = Game.Find<LevelNode>("Node_Level_B");
        // Child 1 of the level's node is the line to its child node, ending at that node's
        // position.
        Assert.Equal(next.transform.position, node.transform.GetChild(1).GetComponent<LineRenderer>().GetPosition(1));
        Assert.True(!node.levelLocked && next.levelLocked && !node.mapInfoPanel.activeSelf);
        Assert.Same(unlocked, node.box.GetComponent<MeshRenderer>().material);
        Assert.Same(locked, next.box.GetComponent<MeshRenderer>().material);

        // Marking the level complete and reloading shows the complete material and unlocks
        // Level_B.
        LevelSuccess.levelsCompleted[Level.Name] = true;
        SceneManager.LoadScene(1);
        Host.Frame();
        Assert.Same(complete, Game.Find<LevelNode>("Node_" + Level.Name).box.GetComponent<MeshRenderer>().material);
        next = Game.Find<LevelNode>("Node_Level_B");
        Assert.True(!next.levelLocked && next.box.GetComponent<MeshRenderer>().material == unlocked);
    }

    [Fact]
    public void TheMenuRoutesClicksByNameAndHighlightsHoveredButtons()
    {
        Load(0);
        TextMesh play = Game.Find<TextMesh>("Button_Play");
        // Hovering prefixes a label with >. After the Play click the top layer is inactive, so
        // Find returns null, and the label reads Play again.
        Game.MouseAt(play.transform.position);
        Assert.Equal(">Play", play.text);
        Game.Click(0);
        Assert.False(GameObject.Find("Top") != null || play.text != "Play");
        TextMesh versus = Game.Find<TextMesh>("Button_Versus");
        Game.MouseAt(versus.transform.position);
        // A coming-soon button shows >Coming Soon in grey on hover, then its own label in white
        // once the mouse leaves.
        Assert.True(versus.text == ">Coming Soon" && versus.color == Color.grey);
        Game.MouseAt(new Vector3(0, -3, 0));
        Assert.True(versus.text == "Versus" && versus.color == Color.white);
        Game.ClickOn("Button_Back");
        Assert.Null(GameObject.Find("Play"));

        // The two link buttons open their addresses, which the host records in LastURL.
        Game.ClickOn("Button_Twitter");
        Assert.Equal("https://social.example/gamestudio", Host.LastURL);
        Game.ClickOn("Button_Discord");
        Assert.Equal("https://chat.example/invite", Host.LastURL);
        Assert.Equal("$0", Game.Find<TextMesh>("Money").text);
        Game.ClickOn("Button_Continue");
        // Continue opens the map with no level completed.
        Assert.True(SceneManager.GetActiveScene().buildIndex == 1 && LevelSuccess.levelsCompleted.Count == 0);

        Load(0);
        // Clicking the title on a fresh menu also opens the map, but not after Quit has been
        // clicked.
        Game.ClickOn("Title");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Load(0);
        Game.ClickOn("Button_Quit");
        Game.ClickOn("Title");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelButtonsOpenCompletedOrDefaultLevelsAndTheirChildren()
    {
        Host.Reset();
        // The level scene has no builder, and whether it loaded is judged by the active scene.
        Host.AddScene(Level.Name, null);
        LevelSuccess.levelsCompleted.Clear();
        LevelButton Make(string scene, bool byDefault, params Button[] children)
        {
            GameObject g = new GameObject("Button_" + scene);
            new GameObject("Label").AddComponent<Text>().transform.parent = g.transform;
            Button button = g.AddComponent<Button>();
            // Buttons start non-interactable, so the test sees whether LevelButton enables them.
            button.interactable = false;
            LevelButton level = g.AddComponent<LevelButton>();
            (level.myScene, level.unlockedByDefault, level.childButtons, level.lineRend) = (scene, byDefault, children, Host.Prefab("Line"));
            level.lineRend.AddComponent<LineRenderer>();
            button.onClick.AddListener(level.LoadLevel);
            return level;
        }
        LevelButton child = Make("Level_B", false);
        LevelButton first = Make(Level.Name, false, child.GetComponent<Button>());
        // One frame runs start-up, which labels each button with its scene name.
        Host.Frame();
        Assert.Equal(Level.Name, first.transform.GetChild(0).GetComponent<Text>().text);
        Host.Click(first.GetComponent<Button>());
        // The level is neither completed nor unlocked by default, so the click loads nothing and
        // the index stays -1. The line to the child button is still drawn.
        Assert.Equal(-1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(child.transform.position, GameObject.Find("Line(Clone)").GetComponent<LineRenderer>().GetPosition(1));

        LevelSuccess.levelsCompleted[Level.Name] = true;
        LevelButton unlocked = Make("Level_C", true);
        LevelButton again = Make(Level.Name, false, Make("Level_D", false).GetComponent<Button>());
        // Completion is cleared only after this frame. The start-up state already made Level_C and
        // the completed level's child interactable, and the click below still loads the level.
        Host.Frame();
        LevelSuccess.levelsCompleted.Clear();
        Assert.True(unlocked.GetComponent<Button>().interactable && again.childButtons[0].interactable);
        Host.Click(again.GetComponent<Button>());
        Assert.Equal(Level.Name, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AWonLevelIsCompletedOnTheMapAfterContinueOnAFreshMenu()
    {
        // Starting in the level, 150 frames win it with nothing spent. Next records 1000 and opens
        // the map, and Escape returns to the menu.
        Load(2);
        Host.Frame(150);
        Game.ClickOn("NextButton");
        Host.Frame(30);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Game.Key(KeyCode.Escape);
        // With the dictionaries cleared, only the ES3 save holds progress. Continue must restore
        // from it to show the level complete, Level_B unlocked and a score of 1000.
        LevelSuccess.levelsCompleted.Clear();
        LevelSuccess.levelScores.Clear();

        Game.ClickOn("Button_Continue");
        LevelNode node = Game.Find<LevelNode>("Node_" + Level.Name);
        Assert.Same(complete, node.box.GetComponent<MeshRenderer>().material);
        Assert.False(Game.Find<LevelNode>("Node_Level_B").levelLocked);
        Assert.Equal(1000, LevelSuccess.levelScores[Level.Name]);
    }
}
