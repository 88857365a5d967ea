/*
 * Result of a social initialize call.
 */
namespace SYBEFEN.Social
{
	public class InitializeActionResult : ISocialActionResult
	{
		public InitializeActionResult (SocialActionResultStatus status) : base (status)
		{
		}
	}
}
