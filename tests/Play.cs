using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// PlayerPrefs, the Play Games platform and the current scene are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's scenes and typed commands, from cleared prefs and leaderboards,
/// and reads what the screen and the console show.
/// </summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        PlayGamesPlatform.leaderboards.Clear();
        Engine.quit = false;
        Console.SetOut(output);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    protected static void StartGame()
    {
        Program.Load("LaunchGame");
        Run("click playClick");
    }

    protected static stackScript Game
    {
        get { return GameObject.Find("Game").GetComponent<stackScript>(); }
    }

    protected static GameObject Slot(int index)
    {
        return Game.boxObjects[index];
    }

    protected static Vector3 Position(GameObject shown)
    {
        return shown.transform.position;
    }

    protected static Vector3 Size(GameObject shown)
    {
        return shown.GetComponent<Renderer>().bounds.size;
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    protected static Material Mat(GameObject shown)
    {
        return shown.GetComponent<Renderer>().material;
    }

    // Waits a frame at a time until the moving box lies offset from the box below on the axis it
    // slides on, taps, and waits until the next box comes; returns the offset it was dropped at.
    protected static float DropAt(bool onX, float offset)
    {
        for (int i = 0; i < 600 && Math.Abs(Offset(onX) - offset) > 1 / 60f; i++)
        {
            Run("wait 0.016");
        }
        float dropped = Offset(onX);
        Run("tap");
        for (int i = 0; i < 60 && Slot(0) == Slot(1); i++)
        {
            Run("wait 0.016");
        }
        return dropped;
    }

    protected static GameObject Newest(string name)
    {
        return Engine.objects.FindLast(o => o.name == name);
    }

    protected static float Offset(bool onX)
    {
        Vector3 moving = Position(Slot(0)) - Position(Slot(1));
        return onX ? moving.x : moving.y;
    }

    protected static void AssertNear(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.001f, expected + 0.001f);
    }
}
