/*
 * Marker type for banner ads, identified only by its runtime type.
 */
namespace SYBEFEN.Ads
{
    public class BannerAdFormat : BaseAdFormat
    {
    }
}
