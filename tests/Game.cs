using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The shared scene helper: a fresh engine with the title, the map and the level in the build list.</summary>
public static class Game
{
    public static void Load(string level = Level.Name)
    {
        Host.Reset();
        LevelSuccess.levelsCompleted.Clear();
        LevelSuccess.levelScores.Clear();
        Host.AddScene("TitleScreen", null);
        Host.AddScene("LevelSelect", null);
        Host.AddScene(level, Level.Build);
        SceneManager.LoadScene(level);
        Host.Frame();
    }

    public static T Find<T>(string name) where T : class => GameObject.Find(name).GetComponent<T>();

    public static void MouseAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Host.MoveMouse(screen.x, screen.y);
        Host.Frame();
    }

    public static void Click(int button = 0)
    {
        Host.PressMouse(button);
        Host.Frame();
        Host.ReleaseMouse(button);
        Host.Frame();
    }

    public static void ClickOn(Vector3 world)
    {
        MouseAt(world);
        Click(0);
    }

    public static void ClickOn(string name) => ClickOn(GameObject.Find(name).transform.position);

    public static void Key(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
    }

    /// <summary>An object with a box collider, and a rigidbody without gravity when body is set.</summary>
    public static GameObject Box(string name, Vector3 position, bool body = false, Transform parent = null)
    {
        GameObject g = Level.Make(name, parent, null, position);
        g.AddComponent<BoxCollider>();
        if (body) g.AddComponent<Rigidbody>().useGravity = false;
        return g;
    }

    /// <summary>A copy of the level's car at position, without gravity, driving along z at speed.</summary>
    public static GameObject Car(Vector3 position, float speed = 0)
    {
        GameObject car = Object.Instantiate(Level.Car());
        car.transform.parent = GameObject.Find("CarContainer")?.transform;
        car.transform.position = position;
        Rigidbody body = car.GetComponent<Rigidbody>();
        (body.useGravity, body.velocity) = (false, new Vector3(0, 0, speed));
        return car;
    }

    /// <summary>Sets a private serialized field, as the editor does.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
}
