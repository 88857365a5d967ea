/*
 * Base for per-provider test suites. It holds an ad manager, the provider under test and a
 * MonoBehaviour runner that subclasses pass to each test, and it exposes the suite's test list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SYBEFEN.Ads.Tests
{
    /// <summary>
    /// Abstract base class for ad provider specific tests
    /// </summary>
    public abstract class AdProviderTest
    {
        protected MonoBehaviour expontentialBackOffCallbackRunner;
        protected IAdManager adManager;
        protected IAdProvider adProvider;

        protected AdProviderTest(IAdManager adManager, IAdProvider adProvider, MonoBehaviour expontentialBackOffCallbackRunner)
        {
            this.adManager = adManager;
            this.adProvider = adProvider;
            this.expontentialBackOffCallbackRunner = expontentialBackOffCallbackRunner;
        }

        /// <summary>
        /// Reads the support flag from the stored provider's own settings, not from the manager.
        /// </summary>
        public bool IsSupportedPlatform()
        {
            return adProvider.GetAdProviderSettings<IAdProviderSettings>().IsSupportedPlatform;
        }

        public List<AdTestNew> Tests { get; protected set; }
    }
}
