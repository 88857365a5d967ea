/*
 * Declares IAdFormat, an ad format interface with no members.
 */
namespace SYBEFEN.Ads
{
    public interface IAdFormat
    {
    }
}
