/*
 * Stores and reads per-user level scores in a Firebase database under users/userId/scores/levelId.
 * Login must finish first: it sends the access token to the login endpoint, keeps the returned
 * token as authString and builds the Firebase root from it. Any database call made before that
 * throws through FirebaseRoot. Reads and writes are asynchronous and report back through Firebase
 * events, and GetUsersScore runs one GetScore per user and gathers the results.
 */
using SYBEFEN.Notifications;
using FirebaseCSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ValranorDatabase : MonoBehaviour
{
	public static ValranorDatabase Instance { get; private set; }

	private const string USERS_KEY = "users";
	private const string SCORES_KEY = "scores";

	public string firebaseDatabasePath;
	public string loginAddress = "http://game-server.example/valranorlive/login.php";
	private string basePath;
	private string authString;
	Firebase firebaseRoot;

	void Awake()
	{
		Instance = this;
		// basePath is copied only here, so changing firebaseDatabasePath after Awake does not
		// affect later logins.
		basePath = firebaseDatabasePath;
	}

	private Firebase FirebaseRoot
    {
		get
        {
			if (firebaseRoot == null || authString == null)
            {
				throw new InvalidOperationException("Make sure to first login by calling Login with the user access token");
            }
			return firebaseRoot;
        }
    }

	public void SetTestingValue(string testValue)
	{
		FirebaseRoot.Child("testing").SetValue(testValue);
	}

	public void SaveScore(string userId, string levelId, int score)
	{
		Firebase scoreData = FirebaseRoot.Child(USERS_KEY).Child(userId).Child(SCORES_KEY).Child(levelId);
		scoreData.OnUpdateSuccess += (fb, snapshot) =>
		{
			// score saved
		};
		scoreData.OnUpdateFailed += (fb, fbError) =>
		{
			Debug.LogError("Failed to update score. Error: " + fbError.Message);
		};
		scoreData.SetValue(score);
	}

	public void GetScore(string userId, string levelId, Action<bool, int> onGetScore)
	{
		Firebase scoreData = FirebaseRoot.Child(USERS_KEY).Child(userId).Child(SCORES_KEY).Child(levelId);
		scoreData.OnFetchSuccess += (fb, snapshot) =>
		{
			// A missing value counts as a successful fetch with score 0; int.Parse throws if the
			// stored value is not an integer.
			int score = snapshot.RawValue != null ? int.Parse(snapshot.RawValue.ToString()) : 0;
			if (onGetScore != null)
            {
				onGetScore(true, score);
            }
		};
		scoreData.OnFetchFailed += (fb, fbError) =>
		{
			if (onGetScore != null)
			{
				onGetScore(false, 0);
			}
		};
		scoreData.GetValue();
	}

	public void GetUsersScore(List<string> userIds, string levelId, Action<Dictionary<string, int>> onGetFriendsScore)
    {
		Dictionary<string, int> scores = new Dictionary<string, int>();
		int finishCounter = 0;
		int userCount = userIds.Count;

		for (int i = 0; i < userCount; i++)
        {
			string userId = userIds[i];
			// userId is copied per iteration, so each callback records its own user. Failed
			// fetches still count and record 0, so the final callback fires once every user has
			// answered; a duplicate id makes Add throw.
			GetScore(userId, levelId, (success, score) =>
			{
				finishCounter++;
				scores.Add(userId, score);
				if (finishCounter == userCount)
                {
					if (onGetFriendsScore != null)
                    {
						onGetFriendsScore(scores);
                    }
                }
			});
        }

		// With no users, no fetch runs, so the empty dictionary is handed back here straight away.
		if (userCount == 0 && onGetFriendsScore != null)
		{
			onGetFriendsScore(scores);
		}
	}

	public void Login(string accessToken, Action<bool, string> onLoginComplete)
    {
		CoroutineRunner.StartCoroutine(LoginAsync(accessToken, onLoginComplete));
	}

	IEnumerator LoginAsync(string accessToken, Action<bool, string> onLoginComplete)
    {
		// Check credentials with php file and get custom token
		WWW www = new WWW(loginAddress + "?access_token=" + Uri.EscapeDataString(accessToken ?? string.Empty));
		yield return www;
		// A reply of "-1" or empty text counts as a failed login and clears authString, which
		// makes FirebaseRoot throw again even after an earlier success.
		authString = (www.text == "-1" || string.IsNullOrEmpty(www.text)) ? null : www.text;

		// create the firebase path root element and save reference to it for further use
		if (authString != null)
        {
			firebaseRoot = Firebase.CreateNew(basePath, authString);
        }

		if (onLoginComplete != null)
        {
			onLoginComplete(authString != null, authString);
		}
    }
}
