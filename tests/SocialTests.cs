/*
 * Builds the social scene by hand: database, high score manager, social manager and a list of
 * three score rows, registered as scene 1 and loaded after Host.Reset. Login goes to a game server
 * started once for the class on loopback, and the database keeps online scores in firebase.json in
 * the test folder. Connect, Download and OnlineScore each start an asynchronous call and run
 * frames with Until, up to 1000, until its callback fires, so tests read results as plain values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Social and high scores as the game joins them: ValranorSocialManager (Facebook stand-in), ValranorDatabase
// (game-server stand-in on loopback, Firebase stand-in file) and ValranorHighscoreManager with its score rows.
public class SocialTests : IDisposable
{
    /// <summary>
    /// The level key used in firebase.json and in every score call.
    /// </summary>
    const string Level = "level1";
    /// <summary>
    /// Static, so the server is started once when the class is first used, not per test.
    /// </summary>
    static readonly string server = GameServerStub.Start();

    readonly string dir = Path.Combine(Path.GetTempPath(), "social_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// FB.AccountFile is static: kept here and restored in Dispose.
    /// </summary>
    readonly string previousAccountFile = FB.AccountFile;
    /// <summary>
    /// Set inside the scene callback when StartGame loads scene 1.
    /// </summary>
    FriendHighscoreBehaviour rows;

    public SocialTests()
    {
        Directory.CreateDirectory(dir);
        FB.AccountFile = Path.Combine(dir, "facebook_user.json");
        // The default account has a token; the failure test rewrites it with an empty one.
        WriteAccount("token-1001");
        // handlers left on the static events by scenes of other tests
        PlayerRun.FreshStatics();
    }

    public void Dispose()
    {
        FB.AccountFile = previousAccountFile;
        Directory.Delete(dir, true);
    }

    void WriteAccount(string accessToken)
    {
        // The player plus two friends, so the three rows hold everyone.
        File.WriteAllText(FB.AccountFile, "{\"access_token\":\"" + accessToken + "\",\"me\":{\"id\":\"1001\",\"first_name\":\"Robin\"},"
            + "\"friends\":[{\"id\":\"1002\",\"first_name\":\"Kim\"},{\"id\":\"1003\",\"first_name\":\"Sasha\"}]}");
    }

    // the managers and one list of three score rows, as the main scene holds them
    void StartGame()
    {
        // Host.Reset comes first so the scene registered next runs on this test's folder.
        Host.Reset(dir);
        Host.RegisterScene(1, () =>
        {
            var database = new GameObject("ValranorDatabase").AddComponent<ValranorDatabase>();
            database.firebaseDatabasePath = Path.Combine(dir, "firebase.json");
            database.loginAddress = server + "login.php";
            new GameObject("ValranorHighscoreManager").AddComponent<ValranorHighscoreManager>();
            new GameObject("ValranorSocialManager").AddComponent<ValranorSocialManager>();
            rows = new GameObject("FriendHighscore").AddComponent<FriendHighscoreBehaviour>();
            rows.connectToFacebookButton = new GameObject("Connect");
            for (int i = 0; i < 3; i++)
            {
                var item = new GameObject("Row" + i).AddComponent<friendHighscoreItem>();
                item.profile = item.gameObject.AddComponent<Image>();
                item.highscore = new GameObject("Score" + i).AddComponent<Text>();
                item.firstName = new GameObject("Name" + i).AddComponent<Text>();
                rows.friendScores.Add(item);
            }
        });
        // Loading scene 1 runs the callback above, which creates the managers and rows.
        Host.LoadScene(1);
    }

    bool Connect()
    {
        // Until asserts that the callback came, so a callback that never arrives fails the test
        // before result.Value is read.
        bool? result = null;
        ValranorSocialManager.Instance.ConnectToFacebook(ok => result = ok);
        PlayerRun.Until(() => result != null, 1000);
        return result.Value;
    }

    List<ValranorHighscoreManager.HighscoreUser> Download()
    {
        List<ValranorHighscoreManager.HighscoreUser> list = null;
        ValranorHighscoreManager.Instance.OnHighscoreDownloaded += (id, users) => list = users;
        ValranorHighscoreManager.Instance.DownloadHighscore(ValranorSocialManager.SocialManager.GetUserProfile(), ValranorSocialManager.Instance.CachedFriends, Level);
        PlayerRun.Until(() => list != null, 1000);
        return list;
    }

    int OnlineScore(string userId)
    {
        int? score = null;
        // The score is taken whatever the success flag says.
        ValranorDatabase.Instance.GetScore(userId, Level, (ok, s) => score = s);
        PlayerRun.Until(() => score != null, 1000);
        return score.Value;
    }

    string ShownRows()
    {
        // Reads only rows whose own object is active.
        return string.Join(", ", rows.friendScores.Where(r => r.gameObject.activeSelf).Select(r => r.firstName.text + " " + r.highscore.text));
    }

    [Fact]
    public void EmptyAccessTokenOrNoAnswer_FailsTheLogin_AndLeavesTheGameLoggedOut()
    {
        // An empty access token should fail the login.
        WriteAccount("");
        StartGame();
        var connected = 0;
        // Counts the static connected event, which must not fire on a failed login.
        ValranorSocialManager.OnConnected += () => connected++;

        Assert.False(Connect());

        Assert.False(ValranorSocialManager.SocialManager.IsLoggedIn());
        Assert.Equal(0, connected);
        Assert.Empty(ValranorSocialManager.Instance.CachedFriends);
        // Saving a score without a login throws InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ValranorDatabase.Instance.SaveScore("1001", Level, 1));

        // a game server that does not answer (a closed loopback port) gives an empty text, no login
        WriteAccount("token-1001");
        StartGame();
        // Binding to port 0 gets a free loopback port from the OS; stopping the listener leaves
        // nothing answering there.
        var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        closed.Start();
        ValranorDatabase.Instance.loginAddress = "http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port + "/login.php";
        closed.Stop();
        Assert.False(Connect());
        Assert.False(ValranorSocialManager.SocialManager.IsLoggedIn());
    }

    [Fact]
    public void SelfScore_SavedOnlyWhenItBeatsTheOnlineOne()
    {
        // The player's online score before the game starts: 300.
        File.WriteAllText(Path.Combine(dir, "firebase.json"), "{\"users\":{\"1001\":{\"scores\":{\"level1\":300}}}}");
        StartGame();
        Assert.True(Connect());
        Download();

        // 250 is below the online 300, so nothing is saved.
        ValranorHighscoreManager.Instance.SetSelfScore(Level, 250);
        Assert.Equal(300, OnlineScore("1001"));

        // 420 beats 300 and is saved; the player's row leads with 420 and both friends show 0,
        // having no scores.
        ValranorHighscoreManager.Instance.SetSelfScore(Level, 420);
        Assert.Equal(420, OnlineScore("1001"));
        Assert.Equal("Robin 420, Kim 0, Sasha 0", ShownRows());

        // no users asked for: the answer comes at once, empty
        Dictionary<string, int> none = null;
        // An empty id list gets its answer at once with an empty dictionary, so no frames are
        // needed.
        ValranorDatabase.Instance.GetUsersScore(new List<string>(), Level, scores => none = scores);
        Assert.Empty(none);
    }
}
