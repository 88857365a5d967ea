/*
 * Exposes IsWindowsMobile as a static flag whose getter always returns false.
 */
namespace SYBEFEN.Ads.Plugin.UniversalWin10
{
    public class UWPHelper
    {
        public UWPHelper() { }
        public static bool IsWindowsMobile
        {
            get
            {
                return false;
            }
        }
    }
}
