/*
 * Keeps a friend leaderboard for each level id as a list of HighscoreUser entries, highest score
 * first. The lists are saved as JSON in PlayerPrefs on quit and loaded again in Awake.
 * DownloadHighscore rebuilds a level's list from the player and friends with placeholder scores,
 * fetches their stored scores from the database, sorts them, and raises OnHighscoreDownloaded.
 * SetSelfScore raises the player's own entry when it is beaten, saves it, and calls
 * RefreshHighscore, which re-sorts and raises OnHighscoreRefreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Newtonsoft.Json;

using SYBEFEN.Social;

[DisallowMultipleComponent]
public class ValranorHighscoreManager : MonoBehaviour {

	public static ValranorHighscoreManager Instance { get; private set; }

	public event Action<string, List<HighscoreUser>> OnHighscoreRefreshed;
	public event Action<string, List<HighscoreUser>> OnHighscoreDownloaded;

	private const string LOCAL_HIGHSCORE_KEY = "local_highscore";

	private Dictionary<string, List<HighscoreUser>> cachedUserScoresByLevelId = new Dictionary<string, List<HighscoreUser>>();

	private void Awake()
	{
		Instance = this;

		string highscoreJson = PlayerPrefs.GetString(LOCAL_HIGHSCORE_KEY);

		// "null" is what serializing a null dictionary produces, so it is skipped like an empty
		// string, and the cache then stays empty.
		if(highscoreJson != null && highscoreJson != String.Empty && highscoreJson != "null")
		{
			this.cachedUserScoresByLevelId = JsonConvert.DeserializeObject<Dictionary<string, List<HighscoreUser>>>(highscoreJson);
		}
	}

	public void RefreshHighscore(string levelId)
	{
		// Nothing is re-sorted unless someone listens and the level is already cached.
		if(OnHighscoreRefreshed != null && this.cachedUserScoresByLevelId.ContainsKey(levelId))
		{
			this.cachedUserScoresByLevelId[levelId] = new List<HighscoreUser>(cachedUserScoresByLevelId[levelId].OrderByDescending(user => user.Score));
			OnHighscoreRefreshed(levelId, cachedUserScoresByLevelId[levelId]);
		}
	}

	public void DownloadHighscore(UserProfile self, List<UserProfile> friends, string levelId)
	{
		CleanCachedHighscore(levelId);
		// Every user starts at score -1 so the list holds all ids to ask for; the callback
		// replaces each score with the downloaded one and stores a newly sorted list.
		FillHighscoreWithPreliminaryData(levelId, self, friends);

		List<string> userIdList = cachedUserScoresByLevelId[levelId].Select(user => user.Id).ToList();
		List<HighscoreUser> cachedUserScores = cachedUserScoresByLevelId[levelId];

		ValranorDatabase.Instance.GetUsersScore(userIdList, levelId, (currentHighscoreById) => {
			foreach(HighscoreUser user in cachedUserScores)
			{
				user.Score = currentHighscoreById[user.Id];	
			}

			cachedUserScoresByLevelId[levelId] = new List<HighscoreUser>(cachedUserScores.OrderByDescending(user => user.Score));

			if(OnHighscoreDownloaded != null)
			{
				OnHighscoreDownloaded(levelId, cachedUserScoresByLevelId[levelId]);
			}
		});
	}

	public void SetSelfScore(string levelId, int score)
	{
		if(ValranorSocialManager.SocialManager.IsLoggedIn())
		{
			UserProfile ownProfile = ValranorSocialManager.SocialManager.GetUserProfile();

			if(ownProfile != null)
			{
				string profileId = ownProfile.ProfileId;

				// Only a level already downloaded, with an entry for this profile, can be updated;
				// a score not higher than the stored one is neither saved nor refreshed.
				if(cachedUserScoresByLevelId.ContainsKey(levelId))
				{
					foreach(HighscoreUser user in cachedUserScoresByLevelId[levelId])
					{
						if(user.Id == profileId && score > user.Score)
						{
							user.Score = score;
							ValranorDatabase.Instance.SaveScore(profileId, levelId, score);
							RefreshHighscore(levelId);

							break;
						}
					}
				}
			}
			else
			{
				Debug.LogError("About to set self score, but for some reason the user's own 'UserProfile' is null!");
			}
		}
	}

	private void CleanCachedHighscore(string levelId)
	{
		if(!this.cachedUserScoresByLevelId.ContainsKey(levelId))
		{
			this.cachedUserScoresByLevelId.Add(levelId, new List<HighscoreUser>());
		}
		else
		{
			this.cachedUserScoresByLevelId[levelId].Clear();
		}
	}

	private void FillHighscoreWithPreliminaryData(string levelId, UserProfile self, List<UserProfile> friends)
	{
  		foreach(var friend in friends)
		{
			this.cachedUserScoresByLevelId[levelId].Add(new HighscoreUser(friend.ProfileId, -1, friend.FirstName));
		}

		cachedUserScoresByLevelId[levelId].Add(new HighscoreUser(self.ProfileId, -1, self.FirstName));
	}

	private void OnApplicationQuit()
	{
		string json = JsonConvert.SerializeObject(cachedUserScoresByLevelId);
		PlayerPrefs.SetString(LOCAL_HIGHSCORE_KEY, json);
		PlayerPrefs.Save();
	}
	
	public class HighscoreUser
	{
		public string Id;
		public int Score;
		public string FirstName;

		public HighscoreUser(string id, int score, string firstName)
		{
			this.Id = id;
			this.Score = score;
			this.FirstName = firstName;
		}	
	}
}
