/*
 * Marker type for offerwall ads, identified only by its runtime type.
 */
namespace SYBEFEN.Ads
{
    public class OfferwallAdFormat : BaseAdFormat
    {
    }
}
