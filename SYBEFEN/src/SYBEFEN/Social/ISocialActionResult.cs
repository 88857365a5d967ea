/*
 * Base of the result of a social call: its status.
 */
namespace SYBEFEN.Social
{
	public class ISocialActionResult
	{
		public SocialActionResultStatus Status { get; private set; }

		public ISocialActionResult (SocialActionResultStatus status)
		{
			Status = status;
		}
	}
}
