/*
 * Serializable flags for the platforms a provider may run on.
 */
using System;

namespace SYBEFEN.Ads
{
    [Serializable]
    public class SupportedPlatforms
    {
        public bool Android = false;
        public bool iOS = false;
        public bool Windows10 = false;
        public bool Unity = false;
    }
}
