/*
 * The social provider over the Facebook SDK: sign-in (keeps the user's profile and access token), the
 * friends who play, invites and the app rating page. Sharing is not offered by the game and answers Failed.
 */
using System;
using Facebook;

namespace SYBEFEN.Social
{
	public class FacebookSocialProvider : BaseSocialProvider
	{
		/// <summary>
		/// Set by a successful login and cleared by LogOut; IsLoggedIn reads it.
		/// </summary>
		private UserProfile userProfile;
		/// <summary>
		/// Token of the latest successful login; null before one and after LogOut.
		/// </summary>
		private string accessToken;

		public override void Initialize (ISocialProvider socialProvider, Action<InitializeActionResult> onInitializeCallback)
		{
			// The callback gets Success at once, inside this call.
			onInitializeCallback (new InitializeActionResult (SocialActionResultStatus.Success));
		}

		public override void Login (Action<LoginActionResult> onLoginCallback)
		{
			FB.LogIn (account =>
			{
				// On a null account (failure), the earlier profile and token stay.
				if (account != null)
				{
					userProfile = new UserProfile (account.me.id, account.me.first_name);
					accessToken = account.access_token;
				}
				LoginActionResult result = new LoginActionResult (account != null ? SocialActionResultStatus.Success : SocialActionResultStatus.Failed);
				// The base hook gets the result before the caller's callback.
				InvokeLoginCallback (result);
				onLoginCallback (result);
			});
		}

		public override bool IsLoggedIn ()
		{
			// Still true after a failed login that followed a successful one.
			return userProfile != null;
		}

		public void LogOut ()
		{
			// Clears local state only; the Facebook SDK is not called.
			userProfile = null;
			accessToken = null;
		}

		public override void Share (string link, Action<ShareActionResult> onShareCallback)
		{
			onShareCallback (new ShareActionResult (SocialActionResultStatus.Failed));
		}

		public override void ShareImage (string userProvidedMessage, byte[] bytes, Action<ShareActionResult> onShareCallback)
		{
			onShareCallback (new ShareActionResult (SocialActionResultStatus.Failed));
		}

		public override void Invite (string inviteMessage, Action<InviteActionResult> onInviteCallback)
		{
			// The callback is read when the answer comes, so an Invite made before the last one
			// answered sends its answer to the newer callback.
			OnInviteCallback = onInviteCallback;
			FB.AppRequest (inviteMessage, sent => OnInviteCallback (new InviteActionResult (sent ? SocialActionResultStatus.Success : SocialActionResultStatus.Failed)));
		}

		public override void GetFriends (bool fromStart, Action<GetFriendsActionResult> onGetFriendsCallback)
		{
			OnGetFriendsCallback = onGetFriendsCallback;
			FB.GetFriendsWhoPlay (friends =>
			{
				// A null list gives Failed; an empty list gives Success with no friends.
				GetFriendsActionResult result = new GetFriendsActionResult (friends != null ? SocialActionResultStatus.Success : SocialActionResultStatus.Failed);
				if (friends != null)
				{
					foreach (FacebookUser friend in friends)
					{
						// Only the id and first name are copied.
						result.Friends.Add (new UserProfile (friend.id, friend.first_name));
					}
				}
				OnGetFriendsCallback (result);
			});
		}

		public override void OpenAppRatingPage ()
		{
			FB.OpenAppRatingPage ();
		}

		public override UserProfile GetUserProfile ()
		{
			return userProfile;
		}

		public override string GetAccessToken ()
		{
			return accessToken;
		}
	}
}
