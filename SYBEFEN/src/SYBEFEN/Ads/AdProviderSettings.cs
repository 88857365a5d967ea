/*
 * The serialized base of every provider's settings: the platforms it runs on and the ad formats
 * it serves, as ticked in the inspector.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Ads
{
    [Serializable]
    public abstract class AdProviderSettings : IAdProviderSettings
    {
        public SupportedPlatforms SupportedPlatforms = new SupportedPlatforms();
        public SupportedAdFormats SupportedAdFormats = new SupportedAdFormats();

        /// <summary>
        /// The editor and every platform not listed count as Unity.
        /// </summary>
        public bool IsSupportedPlatform
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return SupportedPlatforms.Android;

                    case RuntimePlatform.IPhonePlayer:
                        return SupportedPlatforms.iOS;

                    case RuntimePlatform.WSAPlayerX86:
                    case RuntimePlatform.WSAPlayerX64:
                    case RuntimePlatform.WSAPlayerARM:
                        return SupportedPlatforms.Windows10;

                    default:
                        return SupportedPlatforms.Unity;
                }
            }
        }

        public BaseAdFormat[] GetAvailableAdFormats()
        {
            return SupportedAdFormats.AvailableAdFormats.ToArray();
        }
    }
}
