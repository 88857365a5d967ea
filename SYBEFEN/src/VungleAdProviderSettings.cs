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
               // Key returns androidKey whatever the platform; iOSKey and windowsKey are read only
               // by VungleAdProvider.
               return androidKey;
            }
        }
    }
}
