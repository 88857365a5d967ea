/*
 * Inspector-serialized Heyzap settings: a publisher ID for the main ad and a top or bottom
 * position for the banner.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Ads
{
    [Serializable]
    public class HeyzapAdProviderSettings : AdProviderSettings
    {
        [Header("Main Ad - Settings")]
        [SerializeField]
        public string PublisherId;

        [Header("Banner Ad - Settings")]
        [SerializeField]
        public BannerPosition Position;

        public enum BannerPosition
        {
            Top,
            Bottom
        }
    }
}
