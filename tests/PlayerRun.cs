using System;
using System.Collections.Generic;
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

    // seconds since the last smack, on the level's clock
    static float clock;

    public static void Smack()
    {
        Program.Click("Smack");
        clock = 0;
    }

    // runs frames until the level's clock reaches t
    public static void RunTo(float t)
    {
        for (; clock < t; clock += 1f / 60f)
        {
            Host.Tick(1f / 60f);
        }
    }

    static void Tap(float t, Vector2 point)
    {
        RunTo(t);
        Host.Click(point);
    }

    // taps the level as its file times it: a bro fist reaches the centre one beat after it shows and the
    // player's fist flies 0.1 s to it; a note circle is full one beat after it shows; the boss is
    // finished 2 s after the last note shows. early[i] taps the i-th bro fist that much before the beat.
    public static void PlayLevel(string level, params float[] early)
    {
        float beat = 60f / 120;
        List<Note> notes = LevelNew.CreateFromJson((Resources.Load("Levels/" + level) as TextAsset).text).GetNotesSorted();
        int bro = 0;
        float shown = 0;
        foreach (Note note in notes)
        {
            shown = note.DisplayOnTimeFromStart - beat * note.CountdownTime;
            if (note.NoteLevelMode == "Valranor")
            {
                Tap(shown + beat - 0.1f - (bro < early.Length ? early[bro] : 0), Vector2.zero);
                bro++;
            }
            else if (note.NoteLevelMode == "Boss")
            {
                Tap(shown + beat, new Vector2(note.xPosition, note.yPosition));
                Assert.Equal(State.Boss, UIStateManager.instance.CurrentState);
            }
            else
            {
                RunTo(note.DisplayOnTimeFromStart + 0.1f);
                Assert.Equal(State.BossWarning, UIStateManager.instance.CurrentState);
            }
        }
        Tap(shown + 2.5f, Vector2.zero);
        RunTo(shown + 3.2f);
        Assert.Equal(State.Result, UIStateManager.instance.CurrentState);
        RunTo(shown + 7);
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
