/*
 * Marker type for video ads, identified only by its runtime type.
 */
namespace SYBEFEN.Ads
{
    public class VideoAdFormat : BaseAdFormat
    {
    }
}
