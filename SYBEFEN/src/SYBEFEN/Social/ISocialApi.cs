/*
 * What the game asks of the active social provider (ValranorSocialManager.SocialManager).
 */
namespace SYBEFEN.Social
{
	public interface ISocialApi
	{
		bool IsLoggedIn ();
		UserProfile GetUserProfile ();
		void OpenAppRatingPage ();
	}
}
