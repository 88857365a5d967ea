/*
 * Result of a social login call.
 */
namespace SYBEFEN.Social
{
	public class LoginActionResult : ISocialActionResult
	{
		public LoginActionResult (SocialActionResultStatus status) : base (status)
		{
		}
	}
}
