/*
 * Marker type for image ads, identified only by its runtime type.
 */
namespace SYBEFEN.Ads
{
    public class ImageAdFormat : BaseAdFormat
    {
    }
}
