/*
 * Per-provider configuration that the manager reads for platform support and offered formats.
 */
namespace SYBEFEN.Ads
{
    public interface IAdProviderSettings
    {
        bool IsSupportedPlatform { get; }
        BaseAdFormat[] GetAvailableAdFormats();
    }
}
