/*
 * Result of a social invite call.
 */
namespace SYBEFEN.Social
{
	public class InviteActionResult : ISocialActionResult
	{
		public InviteActionResult (SocialActionResultStatus status) : base (status)
		{
		}
	}
}
