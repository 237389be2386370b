using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine afresh and drives the example's scenes with its own commands.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new();

    protected GameTest()
    {
        Scenes.Register();
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.quit = false;
        LevelSelection.LevelNumber = 1;
        MyButton.buttonPressed = false;
        Car.isCarCollided = false;
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Execute(command);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>What the game wrote to standard output since the last call.</summary>
    protected string[] Lines()
    {
        var lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        output.GetStringBuilder().Clear();
        return lines;
    }

    /// <summary>Picks the chapter in the level selection, as a player would, and runs its first frames.</summary>
    protected Player Chapter(int number)
    {
        Engine.Load(2);
        Run($"send LevelSelection Play {number}", "wait 0.05");
        Lines();
        return Get<Player>("Player");
    }

    protected static string[] ActiveChildren(string name)
    {
        var group = Find(name).transform;
        return Enumerable.Range(0, group.childCount).Select(group.GetChild)
            .Where(child => child.gameObject.activeSelf).Select(child => child.gameObject.name).ToArray();
    }
}
