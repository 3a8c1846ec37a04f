using JTools;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds one level scene from the game's own scripts, with every object that they look up under
/// the name that they use. The camera looks straight down on a grid of ground quads.
/// </summary>
public static class Level
{
    public const string Name = "Level_Hills";

    static readonly Material white = new Material { name = "white" };
    static readonly Material whiteBright = new Material { name = "white_bright" };

    public static GameObject Make(string name, Transform parent = null, string layer = null, Vector3 position = default)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        if (layer != null) g.layer = LayerMask.NameToLayer(layer);
        g.transform.localPosition = position;
        return g;
    }

    public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    public static T Text<T>(string name, Transform parent, string text) where T : Component, new()
    {
        T t = Make(name, parent).AddComponent<T>();
        if (t is TextMesh mesh) mesh.text = text;
        if (t is TextMeshProUGUI pro) pro.text = text;
        return t;
    }

    /// <summary>A size by size grid of quads, each quad with its own four vertices, centred on the origin.</summary>
    public static Mesh Grid(int size, float spacing)
    {
        Vector3[] vertices = new Vector3[size * size * 4];
        int[] triangles = new int[size * size * 6];
        float start = -size * spacing / 2;
        for (int i = 0, q = 0; i < size; i++)
            for (int j = 0; j < size; j++, q++)
            {
                float x = start + i * spacing, z = start + j * spacing;
                vertices[q * 4] = new Vector3(x, 0, z);
                vertices[q * 4 + 1] = new Vector3(x + spacing, 0, z);
                vertices[q * 4 + 2] = new Vector3(x, 0, z + spacing);
                vertices[q * 4 + 3] = new Vector3(x + spacing, 0, z + spacing);
                int[] quad = { 0, 2, 1, 1, 2, 3 };
                for (int k = 0; k < 6; k++) triangles[q * 6 + k] = q * 4 + quad[k];
            }
        return new Mesh { vertices = vertices, triangles = triangles };
    }

    static void Sphere(GameObject button, Component script)
    {
        MeshRenderer sphere = Make("Sphere", button.transform).AddComponent<MeshRenderer>();
        sphere.material = white;
        if (script is Button_Toolbar toolbar)
        {
            toolbar.sphereMeshRend = sphere;
            (toolbar.white, toolbar.white_bright) = (white, whiteBright);
            (toolbar.rotAccel, toolbar.rotDrag, toolbar.minVelJump) = (10, 0.9f, 100);
        }
        if (script is SurveyorDeploy deploy)
        {
            deploy.sphereMeshRend = sphere;
            (deploy.white, deploy.white_bright) = (white, whiteBright);
            (deploy.rotAccel, deploy.rotDrag, deploy.minVelJump) = (10, 0.9f, 100);
        }
    }

    static Button_Toolbar ToolbarButton(string name, float x, KeyCode key)
    {
        GameObject g = Make(name, null, "Toolbar", new Vector3(x, 5, -2.5f));
        Box(g, new Vector3(0.8f, 0.8f, 0.8f));
        Button_Toolbar button = g.AddComponent<Button_Toolbar>();
        button.toggleKey = key;
        button.togOnGO = Make("On", g.transform);
        button.togOffGO = Make("Off", g.transform);
        button.togOnGO.SetActive(false);
        Sphere(g, button);
        return button;
    }

    /// <summary>The surveyor drone as SurveyorDeploy places it.</summary>
    static GameObject Surveyor()
    {
        GameObject root = Host.Prefab("SurveyorDrone");
        root.AddComponent<StayOnRoad>().enabled = false;
        Make("Drone", root.transform);
        GameObject fps = Make("RushFPSPlayer", root.transform, null, new Vector3(0, 1, 0));
        fps.AddComponent<Rigidbody>();
        fps.AddComponent<RushController>();
        fps.AddComponent<SurveyorRespawn>().heightKill = -20;
        GameObject fpsCamera = Make("FPSCamera", fps.transform);
        fpsCamera.tag = "MainCamera";
        fpsCamera.AddComponent<Camera>();
        fps.SetActive(false);
        GameObject spawn = Make("SpawnPoint", root.transform, null, new Vector3(0, 0.5f, 0));
        SurveyorDeployGroundCheck check = spawn.AddComponent<SurveyorDeployGroundCheck>();
        spawn.AddComponent<MeshRenderer>();
        check.matGood = new Material { name = "good" };
        check.matBad = new Material { name = "bad" };
        return root;
    }

    /// <summary>A car as CarShooter launches it: the body on layer Car, child 0 its view camera.</summary>
    public static GameObject Car()
    {
        GameObject car = Host.Prefab("Car");
        car.tag = "Car";
        car.AddComponent<Rigidbody>();
        car.AddComponent<CarHasHitGoal>();
        car.AddComponent<AudioSource>();
        Make("CarCamera", car.transform, null, new Vector3(0, 1, -2)).AddComponent<Camera>().enabled = false;
        MeshRenderer[] renderers = new MeshRenderer[2];
        string[] parts = { "Body", "Cabin" };
        for (int i = 0; i < 2; i++)
        {
            GameObject part = Make(parts[i], car.transform, "Car", new Vector3(0, i * 0.5f, 0));
            part.tag = "Car";
            Box(part, new Vector3(1, 0.5f, 1));
            renderers[i] = part.AddComponent<MeshRenderer>();
        }
        CarPaint paint = car.AddComponent<CarPaint>();
        paint.mesh = renderers;
        paint.paints = new[] { new Material { name = "red" }, new Material { name = "blue" }, new Material { name = "yellow" } };
        return car;
    }

    public static void Build()
    {
        GameObject cam = Make("Main Camera", null, null, new Vector3(0, 10, 0));
        cam.tag = "MainCamera";
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();

        GameObject ground = Make("Ground", null, "Ground");
        Mesh mesh = Grid(2, 2);
        ground.AddComponent<MeshFilter>().mesh = mesh;
        ground.AddComponent<MeshCollider>().sharedMesh = mesh;
        ground.AddComponent<MeshRenderer>().material = white;

        // Pause menu, with its three buttons on the PauseMenu layer; it reads Escape before the
        // surveyor button does.
        GameObject pauseGO = Make("PauseController");
        PauseController pause = pauseGO.AddComponent<PauseController>();
        GameObject pausePanel = Make("PauseMenuPanel", null, null, new Vector3(-3, 5, 1));
        string[] pauseButtons = { "Button_Resume", "Button_Restart", "Button_Quit" };
        for (int i = 0; i < 3; i++)
        {
            GameObject b = Make(pauseButtons[i], pausePanel.transform, "PauseMenu", new Vector3(0, 0, -i));
            Box(b, new Vector3(1.5f, 0.1f, 0.5f));
            b.AddComponent<TextMesh>().text = pauseButtons[i].Substring(7);
            b.AddComponent<PauseMenuButton>();
        }
        pausePanel.SetActive(false);
        pause.pauseMenuPanel = pausePanel;

        GameObject cursorSphere = Make("CursorSphere");
        Make("SphereModel", cursorSphere.transform).AddComponent<MeshRenderer>();

        Button_Toolbar bigRaise = ToolbarButton("ToolButton_ToggleBigRaise", 2, KeyCode.Alpha1);
        Button_Toolbar shoot = ToolbarButton("ToolButton_WrenchOrShoot", 3, KeyCode.Alpha2);
        GameObject deployButton = Make("ToolButton_DeploySurveyor", null, "Toolbar", new Vector3(4, 5, -2.5f));
        Box(deployButton, new Vector3(0.8f, 0.8f, 0.8f));
        SurveyorDeploy deploy = deployButton.AddComponent<SurveyorDeploy>();
        deploy.survGO = Surveyor();
        deploy.toggleKey = KeyCode.Alpha3;
        deploy.buttonModel = Make("Model", deployButton.transform);
        Sphere(deployButton, deploy);

        GameObject canvas = Make("UICanvas");
        Text<TextMeshProUGUI>("ScoreText", canvas.transform, "");

        GameObject rConPrefab = Host.Prefab("RushPlayer");
        rConPrefab.AddComponent<RushController>();
        GameObject playerGO = Make("Player");
        Player player = playerGO.AddComponent<Player>();
        player.cursorSphere = cursorSphere.transform;
        (player.raiseAmount, player.lowerAmount, player.bigRaiseMultiplier) = (1, 1, 3);
        (player.moveLastVertsThreshold, player.cursorUnlockThreshold) = (0.3f, 20);
        player.rCon = rConPrefab;
        CarDeleter deleter = playerGO.AddComponent<CarDeleter>();
        deleter.source = playerGO.AddComponent<AudioSource>();
        deleter.explClips = new[] { Clip("boom", 1) };
        deleter.expl = Host.Prefab("Explosion");
        deleter.expl.AddComponent<DestroyAfterSeconds>().secondsUntilDestroy = 1;
        (deleter.crimeInc, deleter.crimeThres, deleter.polDecr) = (6, 10, 4);
        playerGO.AddComponent<RestartScene>();

        // The tools on the cursor, picked by clicks, and their first-person models.
        GameObject cursorPlane = Make("CursorPlane", null, "Cursor", new Vector3(0, 0.5f, 0));
        Box(cursorPlane, new Vector3(30, 0.01f, 30));
        GameObject tools = Make("Tools");
        CursorTools cursorTools = tools.AddComponent<CursorTools>();
        cursorTools.handTr = Make("Hand", tools.transform).transform;
        cursorTools.wrenchTr = Make("Wrench", tools.transform).transform;
        cursorTools.hammerTr = Make("Hammer", tools.transform).transform;
        cursorTools.plankgunTr = Make("PlankGun", tools.transform).transform;
        cursorTools.hammerTr.gameObject.SetActive(false);
        cursorTools.plankgunTr.gameObject.SetActive(false);
        cursorTools.wreSrc = tools.AddComponent<AudioSource>();
        cursorTools.hamSrc = tools.AddComponent<AudioSource>();
        cursorTools.wreClips = new[] { Clip("wrench1", 0.5f), Clip("wrench2", 0.5f) };
        cursorTools.hamClips = new[] { Clip("hammer1", 0.5f) };
        GameObject fpsTools = Make("FPSTools");
        FPSToolModels models = fpsTools.AddComponent<FPSToolModels>();
        models.wrenchGO = Make("FPSWrench", fpsTools.transform);
        models.hammerGO = Make("FPSHammer", fpsTools.transform);
        models.plankgunGO = Make("FPSPlankGun", fpsTools.transform);

        // The utility panel, its two buttons and the time scale text.
        GameObject utility = Make("UtilityButtonsPanel", null, "UtilityButtonsPanel", new Vector3(-8, 5, -2));
        Box(utility, new Vector3(0.5f, 0.1f, 0.5f));
        UtilityButtonsPanel utilityPanel = utility.AddComponent<UtilityButtonsPanel>();
        Box(Make("RestartButton", utility.transform, "UtilityButtonsPanel", new Vector3(0, 0, 1)), new Vector3(0.5f, 0.1f, 0.5f));
        Box(Make("ToolBombButton", utility.transform, "UtilityButtonsPanel", new Vector3(0, 0, 2)), new Vector3(0.5f, 0.1f, 0.5f));
        utilityPanel.toolsModel = Make("ToolsModel", utility.transform);
        utilityPanel.explosionModel = Make("ExplosionModel", utility.transform);
        utilityPanel.explosionModel.SetActive(false);
        Text<TextMeshProUGUI>("TimeScaleText", canvas.transform, "").gameObject.AddComponent<AdjustTimeScale>();


        // Win conditions: LevelSuccess and LevelScoring, with one goal zone as its child.
        GameObject success = Make("LevelSuccess");
        LevelSuccess levelSuccess = success.AddComponent<LevelSuccess>();
        levelSuccess.fadeDelta = 2;
        LevelScoring scoring = success.AddComponent<LevelScoring>();
        (scoring.budget, scoring.distanceCostMultiplier) = (1000, 10);
        GameObject zone = Make("GoalZone", success.transform, null, new Vector3(7, 0, 0));
        Box(zone, new Vector3(2, 4, 2), true);
        zone.AddComponent<MeshRenderer>().material = new Material { name = "goal", color = new Color(0, 1, 0) };
        SuccessZone successZone = zone.AddComponent<SuccessZone>();
        successZone.winScore = 2;
        successZone.text = Text<TextMeshProUGUI>("ZoneText", zone.transform, "");
        successZone.clips = new[] { Clip("cheer", 1) };

        Make("Fade").AddComponent<SpriteRenderer>().color = Color.black;

        GameObject shooterGO = Make("CarShooter", null, null, new Vector3(7, 1, -5));
        CarShooter shooter = shooterGO.AddComponent<CarShooter>();
        shooter.cars = new[] { Car() };
        (shooter.delayBeforeShooting, shooter.timeBetweenShots, shooter.shotSpeed) = (1, 1, 250);

        GameObject next = Make("NextButton", null, "NextButton", new Vector3(-4, 5, 2));
        next.transform.localScale = Vector3.one * 0.1f;
        Box(next, new Vector3(10, 10, 10));
        next.AddComponent<NextLevelButton>();

        // The completion panel, with its text and the car view on the CarView layer.
        GameObject panelGO = Make("CompletionPanel", null, null, new Vector3(-4, 5, -2));
        CompletionPanel panel = panelGO.AddComponent<CompletionPanel>();
        panel.levelName = Text<TextMesh>("LevelName", panelGO.transform, Name);
        GameObject texts = Make("TextContainer", panelGO.transform);
        panel.textContainer = texts;
        panel.completionTime = Text<TextMesh>("CompletionTime", texts.transform, "");
        panel.budget = Text<TextMesh>("Budget", texts.transform, "");
        panel.spent = Text<TextMesh>("Spent", texts.transform, "");
        panel.rendTex = new RenderTexture { name = "CarViewTexture" };
        GameObject carView = Make("CarView", panelGO.transform, "CarView", new Vector3(0.5f, -0.279f, 0));
        Box(carView, new Vector3(1, 0.1f, 1));
        ExpandCarView expand = carView.AddComponent<ExpandCarView>();
        (expand.lerpSpeed, expand.minScale, expand.maxScale) = (0.5f, 1, 2);
        pause.completionPanel = panelGO;

        // Narration and ambience, which the pause menu pauses.
        GameObject sebae = Make("Sebae", null, null, new Vector3(-8, 0, 4));
        sebae.AddComponent<AudioSource>().clip = Clip("narration", 5);
        Make("SebaeMesh", sebae.transform);
        Sebae narrator = sebae.AddComponent<Sebae>();
        (narrator.randTalkTurn, narrator.minTalkTurn, narrator.maxTalkTurn) = (20, 0.1f, 0.3f);
        GameObject skip = Make("SkipButton", null, "SkipButton", new Vector3(-4, 5, 0));
        Box(skip, new Vector3(1, 0.1f, 0.5f));
        GameObject ambient = Make("AmbientSFX");
        ambient.AddComponent<AudioSource>().clip = Clip("wind", 60);
    }
}
