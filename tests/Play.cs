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

    public static void Menu()
    {
        UnityEngine.Random.InitState(7);
        Log.Clear();
        SceneManager.LoadSceneAsync(0);
        Engine.RunFrame();
    }

    /// <summary>A new world in the slot from the menu's button; frames more let the player land.</summary>
    public static ProceduralTiles NewGame(int slot, int frames = 80)
    {
        Menu();
        Do("click MenuSceneController NewGameSave " + slot, "frames " + (101 + frames));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        return Find<ProceduralTiles>("World");
    }
}
