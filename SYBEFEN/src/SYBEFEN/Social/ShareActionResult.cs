/*
 * Result of a social share call.
 */
namespace SYBEFEN.Social
{
	public class ShareActionResult : ISocialActionResult
	{
		public ShareActionResult (SocialActionResultStatus status) : base (status)
		{
		}
	}
}
