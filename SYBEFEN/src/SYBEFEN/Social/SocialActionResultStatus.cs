/*
 * Outcome of a social call.
 */
namespace SYBEFEN.Social
{
	public enum SocialActionResultStatus
	{
		Success,
		Failed
	}
}
