using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: puts the level in the build list after the title and the map, loads it and plays
/// it with scripted input, printing what the game computed.
/// </summary>
public static class Program
{
    static void Click(int button)
    {
        Host.PressMouse(button);
        Host.Frame();
        Host.ReleaseMouse(button);
        Host.Frame();
    }

    public static void Main()
    {
        Host.AddScene("TitleScreen", null);
        Host.AddScene("LevelSelect", null);
        Host.AddScene(Level.Name, Level.Build);
        SceneManager.LoadScene(Level.Name);
        Host.Frame();

        Mesh ground = GameObject.Find("Ground").GetComponent<MeshFilter>().mesh;
        LevelScoring scoring = GameObject.Find("LevelSuccess").GetComponent<LevelScoring>();
        Vector3 vertex = new Vector3(0, 0, 0);
        Vector3 screen = Camera.main.WorldToScreenPoint(vertex);
        Host.MoveMouse(screen.x, screen.y);
        Host.Frame();
        Console.WriteLine("Mouse over the ground vertex at " + vertex + ", screen " + screen);

        Click(0);
        Console.WriteLine("Left click: vertex height " + ground.vertices[3].y + ", spent $" + scoring.spent);
        Host.Frame(20);
        Click(1);
        Console.WriteLine("Right click: vertex height " + ground.vertices[3].y + ", spent $" + scoring.spent);
        Click(0);
        Console.WriteLine("Left click again: spent $" + scoring.spent);

        // Cars from the CarShooter fill the goal zone; then Next records the level.
        Host.Frame(150);
        Console.WriteLine("Zone score: " + GameObject.Find("ZoneText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Console.WriteLine("Completion: time " + GameObject.Find("CompletionTime").GetComponent<TextMesh>().text
            + ", budget " + GameObject.Find("Budget").GetComponent<TextMesh>().text + ", spent " + GameObject.Find("Spent").GetComponent<TextMesh>().text);
        Vector3 next = Camera.main.WorldToScreenPoint(GameObject.Find("NextButton").transform.position);
        Host.MoveMouse(next.x, next.y);
        Click(0);
        Host.Frame(30);
        Console.WriteLine("Saved record: " + Level.Name + " completed " + LevelSuccess.levelsCompleted[Level.Name]
            + ", best profit $" + ES3.Load("levelScores", new Dictionary<string, int>())[Level.Name]);
        Console.WriteLine("Scene loaded next: " + SceneManager.GetActiveScene().buildIndex + " " + SceneManager.GetActiveScene().name);
    }
}
