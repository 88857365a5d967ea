using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the tests share: a new run of the player on a data folder, its statics fresh as in a new process, and reading what it shows and prints.
static class PlayerRun
{
    // the game's static events and state outlive a scene, as in Unity: drop what earlier runs and tests left
    public static void FreshStatics()
    {
        foreach (FieldInfo f in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly))
        {
            f.SetValue(null, null);
        }
        SpawnManager.SpawnedValraNors.Clear();
        SpawnManager.rewardsInAir = 0;
        TutorialScreen1.tutorialstate = "";
        TutorialScreen1.isTutorialChecks = false;
        TutorialScreen1.isPausedFisting = true;
        ValranorBehaviour.isShouldReturn = true;
    }

    // the data folder of a player who did the tutorial on an earlier run
    public static void TutorialDone(string dir)
    {
        Host.Reset(dir);
        PlayerPrefs.SetInt("has_completed_tutorial", 1);
        PlayerPrefs.Save();
    }

    // a new run of the player on the data folder
    public static void Run(string dir, float seconds = 1.5f)
    {
        FreshStatics();
        MainScene.Start(dir);
        Host.Run(seconds);
    }

    // a later run: the tutorial done on an earlier one
    public static void LaterRun(string dir, float seconds = 1.5f)
    {
        TutorialDone(dir);
        Run(dir, seconds);
    }

    // what the action writes to the console
    public static string Printed(Action action)
    {
        var lines = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(lines);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        return lines.ToString();
    }

    // the text of the active Text object of that name
    public static string Text(string name)
    {
        return Host.Objects.Where(go => go.name == name && go.activeInHierarchy).Select(go => go.GetComponent<Text>().text).First();
    }

    public static bool Active(string name)
    {
        return Host.Objects.Any(go => go.name == name && go.activeInHierarchy);
    }

    // the rewards in the air
    public static int Rewards()
    {
        return Host.Objects.Count(go => go.activeInHierarchy && go.GetComponent<RewardBehaviour>() != null);
    }

    // frames until done, in real time too where the game waits for the loopback game server
    public static void Until(Func<bool> done, int frames = 600, int sleep = 2)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Host.Tick(1f / 60f);
            Thread.Sleep(sleep);
        }
        Assert.True(done());
    }
}
