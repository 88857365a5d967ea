/*
 * Serialized Supersonic settings: per-OS keys, a unique user ID and a client-side callback flag
 * that starts as true.
 */
using System;
using UnityEngine;

namespace SYBEFEN.Ads
{
    public class SupersonicAdProviderSettings : AdProviderSettings
    {
        [Header("Main Ad - Settings")]

        public OSSpecifics OsSpecifics;
        public string UniqueUserId;
        public bool UseClientSideCallback = true;

        /// <summary>
        /// Serializable lets Unity store these keys inside the settings object and show them in the
        /// inspector as a nested group.
        /// </summary>
        [Serializable]
        public class OSSpecifics
        {
            public string androidKey;
            public string iOSKey;
            public string windowsKey;

            /// <summary>
            /// The key is chosen from Application.platform on every read, so the same settings give
            /// a different key on each build target.
            /// </summary>
            public string Key
            {
                get
                {
                   switch (Application.platform)
                   {
                       case RuntimePlatform.IPhonePlayer:
                           return iOSKey;
                       case RuntimePlatform.WSAPlayerX86:
                       case RuntimePlatform.WSAPlayerX64:
                       case RuntimePlatform.WSAPlayerARM:
                           return windowsKey;
                       // Every other platform, including the Unity editor and desktop players,
                       // falls back to the Android key.
                       default:
                           return androidKey;
                   }
                }
            }
        }
    }
}
