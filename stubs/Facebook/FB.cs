// Stand-in for the Facebook SDK (sign-in, the friends who play, the invite dialog, the app rating page): signs in as the account in facebook_user.json beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook
{
	public class FacebookUser
	{
		public string id;
		public string first_name;
	}

	public class FacebookAccount
	{
		public string access_token;
		public FacebookUser me;
		public List<FacebookUser> friends = new List<FacebookUser>();
	}

	public static class FB
	{
		// The account file; by default stubs/Facebook/facebook_user.json, found by walking up from the current and the program's folder.
		public static string AccountFile = Host.FindUpward(Path.Combine("stubs", "Facebook", "facebook_user.json"), File.Exists);

		// Signs in as the account in the file; the callback gets null when there is no such file.
		public static void LogIn(Action<FacebookAccount> onLogIn)
		{
			onLogIn(LoadAccount());
		}

		// The friends who play the game; null when there is no account file.
		public static void GetFriendsWhoPlay(Action<List<FacebookUser>> onFriends)
		{
			FacebookAccount account = LoadAccount();
			onFriends(account != null ? account.friends : null);
		}

		public static void AppRequest(string message, Action<bool> onSent)
		{
			Debug.Log("Facebook: would open the invite dialog with \"" + message + "\"");
			onSent(true);
		}

		public static void OpenAppRatingPage()
		{
			Debug.Log("Facebook: would open the app's rating page");
		}

		static FacebookAccount LoadAccount()
		{
			return File.Exists(AccountFile) ? JsonConvert.DeserializeObject<FacebookAccount>(File.ReadAllText(AccountFile)) : null;
		}
	}
}
