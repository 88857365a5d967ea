using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game core in scenes built as the main scene holds it: the pager behind ScreenManager, the UI
// states, the fists of a level's bro part and the music.
public class GameCoreTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "core_" + Guid.NewGuid().ToString("N"));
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

    static GameObject UI(string name, Transform parent = null, float width = 100, float height = 100)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void Load(Action build)
    {
        Host.RegisterScene(1, build);
        Host.LoadScene(1);
        Host.Tick(1 / 60f);
    }

    // The canvas with the scroll view, ScrollToContent on it and the screens as children of its content.
    static List<BaseScreen> Pager(params Func<GameObject, BaseScreen>[] screenMakers)
    {
        var screens = new List<BaseScreen>();
        Load(() =>
        {
            new GameObject("UIStateManager").AddComponent<UIStateManager>();
            var canvas = UI("Canvas", null, 400, 600).AddComponent<Canvas>();
            var scroll = UI("Pager", canvas.transform, 400, 600).AddComponent<ScrollRect>();
            scroll.content = (RectTransform)UI("Content", scroll.transform, 400 * screenMakers.Length, 600).transform;
            scroll.content.gameObject.AddComponent<OnContentChange>();
            scroll.gameObject.AddComponent<ScrollToContent>().scrollRect = scroll;
            // The paywall hooks into the economy in its Awake; disabled, the economy stays out of the store.
            new GameObject("EconomyManager").AddComponent<EconomyManager>().enabled = false;
            foreach (var make in screenMakers)
            {
                screens.Add(make(UI("Screen" + screens.Count, scroll.content, 400, 600)));
            }
        });
        return screens;
    }

    static BaseScreen Level(GameObject go)
    {
        return go.AddComponent<MainScreen>();
    }

    static BaseScreen Review(GameObject go)
    {
        var review = go.AddComponent<ReviewScreen>();
        review.awesomeButton = UI("Awesome", go.transform).AddComponent<Button>();
        review.sucksButton = UI("Sucks", go.transform).AddComponent<Button>();
        review.stringHolder = UI("Strings", go.transform).transform;
        return review;
    }

    static BaseScreen Paywall(GameObject go)
    {
        var paywall = go.AddComponent<ProgressionLockScreen>();
        Set(paywall, "bgBoss1", UI("BgBoss1", go.transform).transform);
        Set(paywall, "bgBoss2", UI("BgBoss2", go.transform).transform);
        return paywall;
    }

    [Fact]
    public void ProgressIndex_StopsBeforeTheFirstLockedScreen_AndMovesWhenItUnlocks()
    {
        List<BaseScreen> screens = Pager(Level, Level, Review, Level);
        var jumper = UI("LastScreenJumper").AddComponent<LastFirstScreenJumperBehaviour>();
        Set(jumper, "exclamationMark", UI("ExclamationMark"));

        jumper.Clicked();
        Host.Run(3);
        Assert.Equal(1, ScreenManager.GetCurrentScreenIndex());
        // Arrived before a locked screen, the jumper to the furthest screen hides.
        Assert.False(jumper.gameObject.activeSelf);

        ((ILockableScreen)screens[2]).SetLocked(false);
        Assert.Equal(3, ScreenManager.GetScreenProgressIndex());
        jumper.Clicked();
        Host.Run(3);
        Assert.Equal(3, ScreenManager.GetCurrentScreenIndex());
        Assert.Null(ScreenManager.GetNextScreen());
    }

    [Fact]
    public void ReviewAndPaywallScreens_PassedOnAnEarlierRun_LeaveThePager_InOrder()
    {
        PlayerPrefs.SetInt("isReviewed", 1);
        PlayerPrefs.SetInt("isProgressed", 1);
        List<BaseScreen> screens = Pager(Level, Review, Level, Paywall, Level);
        Host.Tick(1 / 60f);

        Assert.Equal(new[] { screens[0], screens[2], screens[4] }, Enumerable.Range(0, ScreenManager.GetScreenCount()).Select(ScreenManager.GetScreen));
        Assert.True(screens[1] == null && screens[3] == null);
    }

    [Fact]
    public void StateChange_ReachesTheListeners_AndTheItemsShownInIt()
    {
        var states = new GameObject("UIStateManager").AddComponent<UIStateManager>();
        var scroll = UI("Pager").AddComponent<ScrollRect>();
        scroll.gameObject.AddComponent<HorizontalScrollActivation>().scrollRect = scroll;
        var retry = UI("RetryButton").AddComponent<UIItemStates>();
        retry.states = new[] { State.BroModeFail };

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
            Set(spawns, "Valranor", Host.Prefab(fist));
            spawns.BromodeSpawners = new[] { UI("BroSpawnerLeft"), UI("BroSpawnerRight") };
            spawns.BossmodeSpawners = new[] { UI("BossSpawner0"), UI("BossSpawner1"), UI("BossSpawner2") };
            spawns.BromodeSpawners[0].transform.position = new Vector3(-200, 300);
            spawns.BromodeSpawners[1].transform.position = new Vector3(200, 300);
        });
        UIStateManager.instance.GameState();
        GameManager.OnBeatResult += results.Add;
        GameManager.OnLifeLoss += () => misses++;
    }

    [Fact]
    public void BumpOnTheBeat_IsPerfect_ALateOne_Great()
    {
        FistScene();
        SpawnManager.instance.SpawnValranor(1, 0);
        Host.Run(0.4f);
        // The player's fist flies 0.1 s: it meets the bro fist on the beat.
        SpawnManager.instance.SpawnPlayer();
        Host.Run(1);

        SpawnManager.instance.SpawnValranor(2, 0);
        Host.Run(0.55f);
        SpawnManager.instance.SpawnPlayer();
        Host.Run(1);

        Assert.Equal(new[] { 3, 2 }, results);
        Assert.Empty(SpawnManager.SpawnedValraNors);
        Assert.False(GameManager.instance.PlayerHandInAir);
        Assert.Equal(0, misses);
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
        SpawnManager.EarlyFail = false;
        SpawnManager.instance.SpawnPlayer();
        Host.Run(1);
        Assert.True(SpawnManager.EarlyFail);
        Assert.Equal(2, misses);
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
