/*
 * Serialized Vungle settings: one group of per-OS keys, which VungleAdProvider passes to
 * Vungle.init.
 */
using SYBEFEN.Ads;
using System;
using UnityEngine;

public class VungleAdProviderSettings : AdProviderSettings
{
    [Header("Video Ad - Settings")]
    [SerializeField]
    public OSSpecifics OsSpecifics;

    [Serializable]
	public class OSSpecifics
	{
        public string androidKey;
        public string iOSKey;
        public string windowsKey;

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
                   default:
                       return androidKey;
               }
            }
        }
    }
}
