/*
 * Holds each provider's settings, as the scene sets them. GetAllAdProviders makes one provider per
 * settings set there, once; GetAdProvider returns that provider of a type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SYBEFEN.Ads
{
    public class UnityAdSettings : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null before any UnityAdSettings wakes, and the last one to wake
        /// replaces any earlier one.
        /// </summary>
        public static UnityAdSettings Instance
        {
            get; private set;
        }

        public UnityEditorAdProviderSettings UnityEditorAdProviderSettings;
        public VungleAdProviderSettings VungleAdProviderSettings;
        public HeyzapAdProviderSettings HeyzapAdProviderSettings;
        public SupersonicAdProviderSettings SupersonicAdProviderSettings;
        public MicrosoftAdProviderSettings MicrosoftAdProviderSettings;

        private List<IAdProvider> adProviders;

        private void Awake()
        {
            Instance = this;
        }

        public List<IAdProvider> GetAllAdProviders()
        {
            // The list is built once, on the first call. Settings assigned after that are not
            // picked up, and every later call returns the same list and the same provider
            // instances.
            if (adProviders == null)
            {
                adProviders = new List<IAdProvider>();

                // A settings field left null means no provider of that type. The list follows the
                // order of these checks, from the editor provider first to Microsoft last.
                // Providers are only given their Settings here; OnInitialize is not called.
                if (UnityEditorAdProviderSettings != null)
                    adProviders.Add(new UnityEditorAdProvider { Settings = UnityEditorAdProviderSettings });

                if (VungleAdProviderSettings != null)
                    adProviders.Add(new VungleAdProvider { Settings = VungleAdProviderSettings });

                if (HeyzapAdProviderSettings != null)
                    adProviders.Add(new HeyzapAdProvider { Settings = HeyzapAdProviderSettings });

                if (SupersonicAdProviderSettings != null)
                    adProviders.Add(new SupersonicAdProvider { Settings = SupersonicAdProviderSettings });

                if (MicrosoftAdProviderSettings != null)
                    adProviders.Add(new MicrosoftAdProvider { Settings = MicrosoftAdProviderSettings });
            }

            return adProviders;
        }

        /// <summary>
        /// OfType selects by type. With at most one provider per type, FirstOrDefault returns that
        /// one, or null when its settings were not set.
        /// </summary>
        public T GetAdProvider<T>() where T : IAdProvider
        {
            return GetAllAdProviders().OfType<T>().FirstOrDefault();
        }
    }
}
