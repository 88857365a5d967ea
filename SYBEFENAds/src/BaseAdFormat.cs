/*
 * Common base for ad formats; it carries no data, and the subclass type identifies the format.
 */
namespace SYBEFEN.Ads
{
    public class BaseAdFormat : IAdFormat
    {
    }
}
