/*
 * A social user: the profile id (the user's id for high scores) and the first name shown in the game.
 */
namespace SYBEFEN.Social
{
	public class UserProfile
	{
		public string ProfileId { get; private set; }
		public string FirstName { get; private set; }

		public UserProfile (string profileId, string firstName)
		{
			ProfileId = profileId;
			FirstName = firstName;
		}
	}
}
