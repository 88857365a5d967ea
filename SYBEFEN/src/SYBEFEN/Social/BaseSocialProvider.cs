/*
 * Abstract base for social providers, whose subclasses implement login, sharing, invites, friend
 * lists, the rating page, the profile and the access token. It gives subclasses protected fields
 * in which to keep the callback of a pending call. It also exposes a public login event that
 * subclasses raise through InvokeLoginCallback, which does nothing when no handler is attached.
 * That event is separate from the callback passed to Login.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Social
{
	public abstract class BaseSocialProvider : ISocialApi, ISocialProvider
	{
		public abstract void Initialize (ISocialProvider socialProvider, Action<InitializeActionResult> onInitializeCallback);

        protected Action<InitializeActionResult> OnInitializeCallback;
        protected Action<ShareActionResult> OnShareCallback;
        
		protected Action<InviteActionResult> OnInviteCallback;
		protected Action<GetFriendsActionResult> OnGetFriendsCallback;

		public event Action<LoginActionResult> OnLoginCallback;
		protected void InvokeLoginCallback (LoginActionResult actionResult)
		{
			if (OnLoginCallback != null)
				OnLoginCallback (actionResult);
		}

		public abstract void Login (Action<LoginActionResult> onLoginCallback);
		public abstract bool IsLoggedIn ();
		public abstract void Share (string link, Action<ShareActionResult> onShareCallback);
		public abstract void ShareImage (string userProvidedMessage, byte[] bytes, Action<ShareActionResult> onShareCallback);
		public abstract void Invite(string inviteMessage, Action<InviteActionResult> onInviteCallback);
		public abstract void GetFriends(bool fromStart, Action<GetFriendsActionResult> onGetFriendsCallback);
		public abstract void OpenAppRatingPage ();
		public abstract UserProfile GetUserProfile ();
		public abstract string GetAccessToken ();
	}
}
