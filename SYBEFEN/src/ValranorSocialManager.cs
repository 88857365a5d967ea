/*
 * The game's social front end. Connecting logs in to Facebook, then to the game server and the database
 * (ValranorDatabase.Login with the Facebook access token), then caches the friends who play and raises
 * OnConnected. It also opens the invite dialog and gives the profile pictures of the high score rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SYBEFEN.Social;

public class ValranorSocialManager : MonoBehaviour
{
	public static event Action OnConnected;

	public static ValranorSocialManager Instance { get; private set; }
	public static ISocialApi SocialManager { get { return provider; } }

	public List<UserProfile> CachedFriends { get; private set; }

	[SerializeField]
	private string inviteMessage = "Come and smack the bosses of Valranor with me!";
	[SerializeField]
	private Sprite defaultProfileImage;

	private static FacebookSocialProvider provider;

	void Awake()
	{
		Instance = this;
		CachedFriends = new List<UserProfile>();
		provider = new FacebookSocialProvider();
		provider.Initialize(provider, result => Debug.Log("Social provider initialised: " + result.Status));
	}

	public void ConnectToFacebook(Action<bool> onConnected)
	{
		provider.Login(loginResult =>
		{
			if (loginResult.Status != SocialActionResultStatus.Success)
			{
				onConnected(false);
				return;
			}
			ValranorDatabase.Instance.Login(provider.GetAccessToken(), (loggedIn, authString) =>
			{
				if (!loggedIn)
				{
					Debug.LogError("The game server refused the Facebook access token");
					provider.LogOut();
					onConnected(false);
					return;
				}
				provider.GetFriends(true, friendsResult =>
				{
					CachedFriends = friendsResult.Friends;
					if (OnConnected != null)
					{
						OnConnected();
					}
					onConnected(true);
				});
			});
		});
	}

	public void InviteFriends()
	{
		provider.Invite(inviteMessage, result => Debug.Log("Invite: " + result.Status));
	}

	public Sprite GetUserProfileImageAsSprite(string userId)
	{
		// No profile pictures are downloaded: every row shows the placeholder.
		return defaultProfileImage;
	}
}
