/*
 * Friends-request result with a status and a list that starts empty and is returned by reference
 * for filling.
 */
using System.Collections.Generic;

namespace SYBEFEN.Social
{
	public class GetFriendsActionResult : ISocialActionResult
	{
		List<UserProfile> friends = new List<UserProfile> ();
		public List<UserProfile> Friends { get { return friends; } }

		public GetFriendsActionResult (SocialActionResultStatus status) : base (status)
		{
		}
	}
}
