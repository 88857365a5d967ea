/*
 * Builds game-core objects either directly or inside scene 1, advances the host clock and checks
 * the UI states, fist outcomes and music that result. Each test starts from its own host folder
 * with the game's statics cleared. FistScene subscribes the counters to GameManager's static beat
 * and life-loss events after its scene loads, so the counters only see events from that test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game core in scenes built as the main scene holds it: the UI states, the fists of a level's bro part
// and the music.
public class GameCoreTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "core_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Beat results raised through GameManager.OnBeatResult; the fist test expects none, because no
    /// fist gets bumped.
    /// </summary>
    readonly List<int> results = new List<int>();
    int misses;

    public GameCoreTests()
    {
        Host.Reset(dir);
        // The game's static events and queues outlive a scene, as in Unity: drop what earlier tests left.
        PlayerRun.FreshStatics();
    }

    public void Dispose()
    {
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
    }

    static GameObject UI(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // A fixed 100 by 100 size gives each UI object a non-empty rect.
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        // Passing false keeps the child's local position, rotation and scale rather than its world
        // ones.
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static void Set(object target, string field, object value)
    {
        // An unknown field name makes GetField return null, so the test fails with a
        // NullReferenceException rather than passing quietly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void Load(Action build)
    {
        Host.RegisterScene(1, build);
        Host.LoadScene(1);
        // One 60th-second frame lets the loaded objects run before the test reads them.
        Host.Tick(1 / 60f);
    }

    [Fact]
    public void StateChange_ReachesTheListeners_AndTheItemsShownInIt()
    {
        var states = new GameObject("UIStateManager").AddComponent<UIStateManager>();
        var scroll = UI("Pager").AddComponent<ScrollRect>();
        scroll.gameObject.AddComponent<HorizontalScrollActivation>().scrollRect = scroll;
        var retry = UI("RetryButton").AddComponent<UIItemStates>();
        retry.states = new[] { State.BroModeFail };

        // The retry button lists only BroModeFail among its states, so GameState hides it and
        // BroModeFailState shows it; Exit is not listed, so moving to Exit hides it again.
        states.GameState();
        Assert.False(scroll.enabled);
        Assert.False(retry.gameObject.activeSelf);

        states.BroModeFailState();
        Assert.True(retry.gameObject.activeSelf);
        retry.TransitionToState(State.Exit);
        Assert.False(retry.gameObject.activeSelf);

        states.MainState();
        Assert.Equal(State.InMenu, states.CurrentState);
        Assert.True(scroll.enabled);
    }

    // A level's bro part at 120 BPM (a beat every 0.5 s): the managers the fists report to, two bro
    // spawners, three boss spawners and the pooled fist prefab.
    void FistScene()
    {
        Load(() =>
        {
            new GameObject("UIStateManager").AddComponent<UIStateManager>();
            var game = new GameObject("GameManager").AddComponent<GameManager>();
            game.currentBossScreenInformation = new BossScreen.BossScreenInformation { MusicBPM = 120 };
            UI("PlayerFistTarget").AddComponent<PlayerFistTarget>();
            var fist = UI("Fist");
            fist.AddComponent<ValranorBehaviour>();
            UI("Hand", fist.transform);
            var spawns = new GameObject("SpawnManager").AddComponent<SpawnManager>();
            // The fist built above becomes, through the Valranor field, the prefab the spawner
            // copies.
            Set(spawns, "Valranor", Host.Prefab(fist));
            spawns.BromodeSpawners = new[] { UI("BroSpawnerLeft"), UI("BroSpawnerRight") };
            spawns.BossmodeSpawners = new[] { UI("BossSpawner0"), UI("BossSpawner1"), UI("BossSpawner2") };
            // The bro spawners sit 200 units to either side of centre, at height 300.
            spawns.BromodeSpawners[0].transform.position = new Vector3(-200, 300);
            spawns.BromodeSpawners[1].transform.position = new Vector3(200, 300);
        });
        UIStateManager.instance.GameState();
        GameManager.OnBeatResult += results.Add;
        GameManager.OnLifeLoss += () => misses++;
    }

    [Fact]
    public void UnbumpedBroFist_IsAMiss_AndATapWithNoBroFist_AnEarlyFail()
    {
        FistScene();
        SpawnManager.instance.SpawnValranor(1, 0);
        Host.Run(1);
        Assert.Equal(1, misses);
        Assert.Empty(SpawnManager.SpawnedValraNors);

        // Past the 0.7 s GameManager ignores misses for after one.
        Host.Run(1);
        // EarlyFail is static, so it is cleared first; the later assertion then proves that this
        // tap, made with no bro fist out, set it.
        SpawnManager.EarlyFail = false;
        SpawnManager.instance.SpawnPlayer();
        Host.Run(1);
        Assert.True(SpawnManager.EarlyFail);
        Assert.Equal(2, misses);
        // The early fail counts as the second miss, yet it raises no beat result and leaves the
        // hand down.
        Assert.False(GameManager.instance.PlayerHandInAir);
        Assert.Empty(results);
    }

    [Fact]
    public void FinishJingle_PlaysOnce_ThenTheNextClipLoops()
    {
        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        var finish = new AudioClip("level1_finish", 1);
        var start = new AudioClip("level1_start", 4);

        // The finish clip, built with 1 as its second argument, still plays unlooped at 0.9 s and
        // has given way to the looping start clip by 1.1 s.
        music.LevelFinishedMusic(finish, start);
        Host.Run(0.9f);
        Assert.Same(finish, music.audioSource.clip);
        Assert.False(music.audioSource.loop);

        Host.Run(0.2f);
        Assert.Same(start, music.audioSource.clip);
        Assert.True(music.audioSource.loop);
        Assert.True(music.MusicLoaded());
    }
}
