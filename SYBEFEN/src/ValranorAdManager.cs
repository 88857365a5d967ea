/*
 * Singleton that, in Start, registers its assembly with the FullSerializer type cache, builds an
 * AdManager that caches video ads at start-up and after each hide, initialises it with every
 * provider from UnityAdSettings, and gives HeyzapAdProvider priority 0. The static AdManager is
 * null until Start has run.
 */
using UnityEngine;
using SYBEFEN;
using SYBEFEN.Ads;

public class ValranorAdManager : MonoBehaviour
{
    public static ValranorAdManager Instance
    {
        get; private set;
    }

    public static AdManager AdManager
    {
        get; private set;
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        FullSerializer.Internal.fsTypeCache.UseTypeToLocateAndAddAssembly<ValranorAdManager>();
        AdManager = new AdManager();
        AdManager.SetAdCacheSettings(new AdCacheSettings().SetCacheAfterHide(true).SetCacheAdFormatsOnInitialization(true).SetCacheAdFormats(new BaseAdFormat[] { new VideoAdFormat()}));
        AdManager.Init(UnityAdSettings.Instance.GetAllAdProviders());
        AdManager.SetPriority<HeyzapAdProvider>(0);
    }
}
