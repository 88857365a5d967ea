/*
 * A runner driven from the inspector. Each ticked entry picks a provider, whose test suite is
 * built around the provider from UnityAdSettings.Instance and kept only if it reports a supported
 * platform. Start flattens every suite's Tests into internalTests, subscribes each to the
 * completion handler, creates TestsUI and offers the first test. Each completion advances
 * completedTestsCounter, shows the result for the test at the counter minus one and offers the
 * next test, until the counter equals the count. Results are matched by position, so tests are
 * expected to finish in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SYBEFEN.Ads;
using SYBEFEN.Utils.Unity;

namespace SYBEFEN.Ads.Tests
{
    public class Tests : MonoBehaviour
    {
        [SerializeField]
        TestCanvas testCanvas;

        TestsUI testsUI;

        /// <summary>
        /// This counts finished tests and also serves as the index of the next test to offer.
        /// </summary>
        private int completedTestsCounter;

        [Serializable]
        public class AdProviderForTesting
        {
            [SerializeField]
            public AdProviderForTestingEnum adProviderForTestingEnum;
            [SerializeField]
            public bool doTest;

            /// <summary>
            /// Each value picks one provider suite. The order of entries in the inspector list sets
            /// the order in which the tests run.
            /// </summary>
            public enum AdProviderForTestingEnum
            { UnityEditor, Microsoft, Vungle, HeyZap, Supersonic }
        }

        [SerializeField]
        private List<AdProviderForTesting> adProviderForTesting = new List<AdProviderForTesting>();

        List<AdProviderTest> tests = new List<AdProviderTest>();
        List<AdTestNew> internalTests = new List<AdTestNew>();

        void Start()
        {
            Debug.LogError("ABC: Ad Provider Count: " + adProviderForTesting.Count);

            foreach (AdProviderForTesting entry in adProviderForTesting)
            {
                if (entry.doTest)
                {
                    // An enum listed twice with doTest set adds its suite twice, so its tests run
                    // twice.
                    switch (entry.adProviderForTestingEnum)
                    {
                        case AdProviderForTesting.AdProviderForTestingEnum.UnityEditor:
                            AddTest(new UnityEditorAdProviderTests(UnityAdSettings.Instance.GetAdProvider<UnityEditorAdProvider>(), this));
                            break;

                        case AdProviderForTesting.AdProviderForTestingEnum.Microsoft:
                            AddTest(new MicrosoftTests(UnityAdSettings.Instance.GetAdProvider<MicrosoftAdProvider>(), this));
                            break;

                        case AdProviderForTesting.AdProviderForTestingEnum.Vungle:
                            AddTest(new VungleTests(UnityAdSettings.Instance.GetAdProvider<VungleAdProvider>(), this));
                            break;

                        case AdProviderForTesting.AdProviderForTestingEnum.HeyZap:
                            AddTest(new HeyZapTests(UnityAdSettings.Instance.GetAdProvider<HeyzapAdProvider>(), this));
                            break;

                        case AdProviderForTesting.AdProviderForTestingEnum.Supersonic:
                            AddTest(new SupersonicTests(UnityAdSettings.Instance.GetAdProvider<SupersonicAdProvider>(), this));
                            break;
                    }
                }
            }

            foreach (AdProviderTest test in tests)
            {
                // internalTests follows suite order, then each suite's own Tests order, which is
                // the order results are shown in.
                internalTests.AddRange(test.Tests);

                foreach (var iTest in test.Tests)
                    iTest.OnTestCompleted += OnTestCompleted;
            }

            // The UI is created after all subscriptions and before the first test is offered,
            // which needs it.
            testsUI = new TestsUI(testCanvas);
            RunNextTest();
        }

        void OnTestCompleted()
        {
            // Output result from the test...
            ++completedTestsCounter;
            // For example, with three tests the first completion makes the counter 1, so
            // internalTests[0] gets the result line.
            AdTestNew completedTest = internalTests[completedTestsCounter - 1];
            testsUI.CreateTestCompletedUI(completedTest);
            Debug.Log("ABC: Just completed a test (" + (completedTestsCounter - 1) + ")");

            RunNextTest();
        }

        void RunNextTest()
        {
            // With no supported or ticked providers the list is empty, and this reports all tests
            // completed at once.
            if (completedTestsCounter == internalTests.Count)
            {
                testsUI.CreateAllTestsCompletedUI();
                return;
            }

            Debug.Log("ABC: About to prepare next test: (" + completedTestsCounter + ")" + internalTests[completedTestsCounter]);

            // Output prepare to run next test...:
            // This method only presents the test; it does not call Run itself.
            testsUI.CreateRunNextTextUI(internalTests[completedTestsCounter]);
        }

        void AddTest(AdProviderTest test)
        {
            Debug.LogError("ABC: Adding test: " + test + ", supported: " + test.IsSupportedPlatform());
            // Suites for unsupported platforms are dropped, and only the log line above records
            // them.
            if(test.IsSupportedPlatform())
                tests.Add(test);
        }
    }
}
