/*
 * Holds Microsoft ad IDs entered separately for Windows mobile and desktop, for both video and
 * banner ads. Read-only properties pick the mobile or desktop value at run time from
 * UWPHelper.IsWindowsMobile. The banner size is stored as an enum for each device class and turned
 * into a width and height object by the Size property. Size decides between mobile and desktop
 * with a different test, Application.platform being WSAPlayerARM, so a change to one selection
 * rule does not carry over to the other.
 */
using SYBEFEN.Ads.Plugin.UniversalWin10;
using UnityEngine;

namespace SYBEFEN.Ads
{
    public class MicrosoftAdProviderSettings : AdProviderSettings
    {
        [SerializeField]
        [Header("Video Ad - Settings")]
        public string MobileVideoAppId;

        [SerializeField]
        public string MobileVideoAdUnitId;

        [SerializeField]
        public string DesktopVideoAppId;

        [SerializeField]
        public string DesktopVideoAdUnitId;

        [SerializeField]
        [Header("Banner Ad - Settings")]
        public string MobileBannerAppId;

        [SerializeField]
        public string MobileBannerAdUnitId;

        [SerializeField]
        public string DesktopBannerAppId;

        [SerializeField]
        public string DesktopBannerAdUnitId;

        /// <summary>
        /// There is no initializer, so a new asset starts with the first member, _300x50.
        /// </summary>
        [SerializeField]
        public BannerSize.MobileSizes MobileSize;

        /// <summary>
        /// The desktop banner starts at 300 by 250, and the alignment fields below start centered
        /// at the bottom.
        /// </summary>
        [SerializeField]
        public BannerSize.DesktopSizes DesktopSize = BannerSize.DesktopSizes._300x250;

        [SerializeField]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [SerializeField]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Bottom;




        public string VideoAppId
        {
            get
            {
                // For example, when IsWindowsMobile is true this returns MobileVideoAppId,
                // otherwise DesktopVideoAppId; the three properties below follow the same pattern.
                return UWPHelper.IsWindowsMobile ? MobileVideoAppId : DesktopVideoAppId;
            }
        }

        public string VideoAdUnitId
        {
            get
            {
                return UWPHelper.IsWindowsMobile ? MobileVideoAdUnitId : DesktopVideoAdUnitId;
            }
        }

        public string BannerAppId
        {
            get
            {
                return UWPHelper.IsWindowsMobile ? MobileBannerAppId : DesktopBannerAppId;
            }
        }

        public string BannerAdUnitId
        {
            get
            {
                return UWPHelper.IsWindowsMobile ? MobileBannerAdUnitId : DesktopBannerAdUnitId;
            }
        }

        public BannerSize Size
        {
            get
            {
                // The ARM player reads MobileSize and every other platform reads DesktopSize. Each
                // call returns a new BannerSize, so _728x90, for example, yields a new object with
                // Width 728 and Height 90.
                if (Application.platform == RuntimePlatform.WSAPlayerARM)
                {
                    switch (MobileSize)
                    {
                        case BannerSize.MobileSizes._300x50:
                            return new BannerSize(300, 50);

                        case BannerSize.MobileSizes._320x50:
                            return new BannerSize(320, 50);

                        case BannerSize.MobileSizes._480x80:
                            return new BannerSize(480, 80);

                        case BannerSize.MobileSizes._640x100:
                            return new BannerSize(640, 100);
                    }
                }
                else
                {
                    switch (DesktopSize)
                    {
                        case BannerSize.DesktopSizes._250x250:
                            return new BannerSize(250, 250);

                        case BannerSize.DesktopSizes._300x250:
                            return new BannerSize(300, 250);

                        case BannerSize.DesktopSizes._728x90:
                            return new BannerSize(728, 90);

                        case BannerSize.DesktopSizes._160x600:
                            return new BannerSize(160, 600);

                        case BannerSize.DesktopSizes._300x600:
                            return new BannerSize(300, 600);
                    }
                }

                // Reached only when the selected enum field holds a value outside the listed
                // members, for example an integer cast into the enum; callers then get null.
                return null;
            }
        }


        /// <summary>
        /// A plain holder with public, mutable Width and Height fields.
        /// </summary>
        public class BannerSize
        {
            public int Width;
            public int Height;

            public BannerSize(int width, int height)
            {
                Width = width;
                Height = height;
            }

            /// <summary>
            /// The member names spell width by height, but the numbers come only from the switch in
            /// Size. A new member needs a matching case there, or Size returns null for it.
            /// </summary>
            public enum DesktopSizes
            {
                _250x250,
                _300x250,
                _728x90,
                _160x600,
                _300x600
            }

            public enum MobileSizes
            {
                _300x50,
                _320x50,
                _480x80,
                _640x100
            }
        }
    }
}
