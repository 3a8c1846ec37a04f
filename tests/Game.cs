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

    public static void Key(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
    }
}
