using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the host example's scenes through the stand-in's frame loop, with typed commands as a player gives them.</summary>
public static class Play
{
    public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "sandbox-tests-" + Environment.ProcessId);
    public static readonly List<string> Log = new List<string>();

    static Play()
    {
        Directory.CreateDirectory(SaveFolder);
        Environment.SetEnvironmentVariable(Application.DataPathVariable, SaveFolder);
        Application.logMessageReceived += (message, stackTrace, type) => Log.Add(message);
        Scenes.Register();
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Execute(command);
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static void Menu()
    {
        UnityEngine.Random.InitState(7);
        Time.timeScale = 1f;
        Log.Clear();
        SceneManager.LoadSceneAsync(0);
        Engine.RunFrame();
    }

    /// <summary>A new world in the slot from the menu's button, 2 s and a frame later; more frames let the player land.</summary>
    public static ProceduralTiles NewGame(int slot, int frames = 80)
    {
        Menu();
        Do("click MenuSceneController NewGameSave " + slot, "frames " + (101 + frames));
        Assert.Equal(1, Scene);
        return Find<ProceduralTiles>("World");
    }

    /// <summary>The middle of a cell in world units.</summary>
    public static Vector2 Cell(int x, int y) => new Vector2((x + 0.5f) * Scenes.CellSize, (y + 0.5f) * Scenes.CellSize);

    /// <summary>The row of cells that the landed player stands on, and his column.</summary>
    public static (int x, int y) Ground()
    {
        Vector3 player = Position("Player");
        return ((int)MathF.Floor(player.x / Scenes.CellSize), (int)MathF.Round((player.y - 0.4f) / Scenes.CellSize) - 1);
    }

    /// <summary>Clears the cells around the player with the game's own SetTile and lays a stone floor under his feet.</summary>
    public static ProceduralTiles FlatGame(int slot = 1)
    {
        ProceduralTiles world = NewGame(slot);
        (int column, int ground) = Ground();
        for (int x = column - 25; x <= column + 25; x++)
            for (int y = ground; y <= ground + 12; y++)
                world.SetTile(y == ground ? 7 : 0, Cell(x, y), true);
        Do("frames 20");
        return world;
    }

    /// <summary>Moves the mouse onto a point of the world, through the main camera.</summary>
    public static void MouseOn(Vector2 point)
    {
        Camera camera = Camera.main;
        Vector3 center = camera.transform.position;
        float pixels = camera.pixelHeight / (2f * camera.orthographicSize);
        Do(FormattableString.Invariant($"mouse {(point.x - center.x) * pixels + camera.pixelWidth / 2f} {(point.y - center.y) * pixels + camera.pixelHeight / 2f}"));
    }

    /// <summary>Clicks a mouse button on a cell for one frame.</summary>
    public static void ClickCell(int button, int x, int y)
    {
        MouseOn(Cell(x, y));
        Do($"button {button} down", "frames 1", $"button {button} up");
    }

    public static void Scroll(int delta, int times = 1)
    {
        for (int i = 0; i < times; i++)
            Do("scroll " + delta, "frames 1");
    }
}
