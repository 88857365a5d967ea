/*
 * Marks a social provider (a service the social API is initialised with).
 */
namespace SYBEFEN.Social
{
	public interface ISocialProvider
	{
	}
}
