/*
 * Defines the test cases that the test screens run. AdTestNew holds the outcome flags, adds
 * OnAdEvent as an IAdManager listener in Run and removes it in OnTestComplete before raising
 * OnTestCompleted, so a test only hears events between its start and its verdict. Base_Test fixes
 * the provider and format types through its generic arguments. Show_Test waits with backoff for
 * a cached ad and shows it. Each concrete case decides pass or fail from the events it has seen,
 * mostly when a DidFinish response arrives.
 */
using System;
using UnityEngine;
using SYBEFEN.Utils.Unity;

namespace SYBEFEN.Ads.Tests
{
    public abstract class AdTestNew
    {
        protected IAdManager adManager;
        /// <summary>
        /// This behaviour is used as the host for RunWithExponentialBackoff calls.
        /// </summary>
        protected MonoBehaviour expontentialBackOffCallbackRunner;
        /// <summary>
        /// Event handlers set these flags. DidFail is the verdict the test screens show; the others
        /// are steps toward it.
        /// </summary>
        public bool DidClick;
        public bool DidHide;
        public bool DidShow;
        public bool DidFail;
        public string Description;

        public event Action OnTestCompleted;
        public abstract Type GetAdProviderType();
        public abstract Type GetAdFormatType();

        /// <summary>
        /// This constructor leaves adManager, the backoff runner and Description unset.
        /// </summary>
        protected AdTestNew() { }

        protected AdTestNew(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner)
        {
            this.adManager = adManager;
            this.expontentialBackOffCallbackRunner = expontentialBackOffCallbackRunner;
            // GetAdProviderType and GetAdFormatType are virtual calls made from the base
            // constructor. Base_Test answers them with typeof(K) and typeof(T), which need no
            // derived-class state. For example: "VungleAdProvider:
            // VideoAdFormat-Show_ShowAdFormat_ShowAndHideShouldBeCalled`2".
            Description = GetAdProviderType().Name + ": " + GetAdFormatType().Name + "-" + GetType().Name;
        }

        protected abstract void OnAdEvent(AdResponse adResponse);
        protected abstract void OnRunTest();

        public virtual void Run()
        {
            // The listener is registered before OnRunTest, so events raised while the test starts
            // are not missed.
            adManager.AddAdEventListener(OnAdEvent);
            OnRunTest();
        }

        /// <summary>
        /// Description is also cleared here, not only the flags, even though the constructor is the
        /// only place in this class that sets it.
        /// </summary>
        protected void ResetStates()
        {
            DidClick = false;
            DidHide = false;
            DidShow = false;
            DidFail = false;
            Description = null;
        }

        protected virtual void OnTestComplete()
        {
            // The listener is removed before OnTestCompleted is raised, so later events cannot
            // change the flags after the verdict.
            adManager.RemoveAdEventListener(OnAdEvent);
            if(OnTestCompleted != null)
                OnTestCompleted();
        }
    }

    /// <summary>
    /// The generic arguments only feed the two Type getters; the run and event hooks are declared
    /// abstract again for each case to supply.
    /// </summary>
    public abstract class Base_Test<K, T> : AdTestNew where K : IAdProvider where T : BaseAdFormat
    {

        protected Base_Test()
        {
        }

        protected Base_Test(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) : base(adManager, expontentialBackOffCallbackRunner)
        {

        }

        public override Type GetAdProviderType()
        {
            return typeof(K);
        }

        public override Type GetAdFormatType()
        {
            return typeof(T);
        }

        protected abstract override void OnRunTest();
        protected abstract override void OnAdEvent(AdResponse adResponse);
    }

    public abstract class Show_Test<K, T> : Base_Test<K, T> 
      where K : IAdProvider where T : BaseAdFormat, new()
    {
        protected Show_Test()
        { }

        protected Show_Test(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) : base(adManager, expontentialBackOffCallbackRunner)
        {
        }

        protected abstract override void OnAdEvent(AdResponse adResponse);

        protected override void OnRunTest()
        {
            expontentialBackOffCallbackRunner.RunWithExponentialBackoff(4, () => adManager.IsCached<T>(), OnBackoffResult);
        }

        /// <summary>
        /// A callback shaped for RunWithExponentialBackoff. Success shows format T, the final
        /// failed try fails and completes the test, and failed tries before the last do nothing.
        /// </summary>
        private void OnBackoffResult(bool didSucceed, int currentTry, bool wasLastTry)
        {
            if (didSucceed)
            {
                adManager.Show<T>();
            }
            else if (wasLastTry)
            {
                Debug.Log("AllTests: RunWithExponentialBackoff wasLastTry == true..");
                DidFail = true;
                OnTestComplete();
            }
        }
    }

    /// <summary>
    /// Shows a banner and then polls DidClick through exponential backoff. The verdict comes from
    /// that polling, not from DidFinish.
    /// </summary>
    public class Click_ClickInBannerAd_ClickEventShouldTrigger<K,T> : Base_Test<K, T> 
        where K : IAdProvider where T : BannerAdFormat
    {
        public Click_ClickInBannerAd_ClickEventShouldTrigger(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner)
            : base(adManager, expontentialBackOffCallbackRunner)
        { }

        protected override void OnRunTest()
        {
            // The type BannerAdFormat is requested here, not T.
            adManager.Show<BannerAdFormat>(adResponse =>
            {
                // Backoff starts only once Show calls back. It gets 4 as its first argument and a
                // predicate that reads DidClick.
                expontentialBackOffCallbackRunner.RunWithExponentialBackoff(4, () => { return DidClick; },
                    (didSucceed, currentTry, wasLastTry) =>
                    {
                        // A success passes the test at once, a failed try before the last is
                        // ignored, and the last failed try fails the test.
                        if (didSucceed)
                        {
                            DidFail = false;
                            OnTestComplete();
                        }
                        else if (wasLastTry)
                        {
                            DidFail = true;
                            OnTestComplete();
                        }
                    });
            });
        }

        protected override void OnAdEvent(AdResponse adResponse){}
    }

    public class Show_ShowAdFormat_ShowAndHideShouldBeCalled<K, T> : Show_Test<K, T> 
        where K : IAdProvider where T : BaseAdFormat, new()
    {
        public Show_ShowAdFormat_ShowAndHideShouldBeCalled() 
        { }

        public Show_ShowAdFormat_ShowAndHideShouldBeCalled(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) 
            : base(adManager, expontentialBackOffCallbackRunner) 
        { }

        /// <summary>
        /// The test passes only if shown and hidden both arrive before completed. Traced against
        /// the order VungleAdProvider builds them: shown at start, then clicked, hidden and
        /// completed at finish, which sets DidShow and DidHide and gives DidFail false.
        /// </summary>
        protected override void OnAdEvent(AdResponse adResponse)
        {
            Debug.Log("AllTests: Show_ShowAdFormat_ShowAndHideShouldBeCalled-" + adResponse.Type + " " + adResponse.AdFormat);
            if (adResponse.Type == AdResponse.AdResponseType.DidShow)
                DidShow = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidHide)
                DidHide = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish)
            {
                // Events after completed go unheard, because OnTestComplete removes the listener.
                DidFail = !(DidShow && DidHide);
                OnTestComplete();
            }
        }
    }

    public class Show_ShowAdFormat_ClickInTheAd<K, T> : Show_Test<K, T> 
        where K : IAdProvider where T : BaseAdFormat, new()
    {
        public Show_ShowAdFormat_ClickInTheAd()
        { }

        public Show_ShowAdFormat_ClickInTheAd(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) 
            : base(adManager, expontentialBackOffCallbackRunner) 
        { }

        /// <summary>
        /// Clicked must also arrive before completed. Only the response type is checked, not
        /// adResponse.DidClick, so a clicked response that carries false still counts.
        /// </summary>
        protected override void OnAdEvent(AdResponse adResponse)
        {
            Debug.Log("AllTests: Show_ShowAdFormat_ClickInTheAd-" + adResponse.Type + " " + adResponse.AdFormat);
            if (adResponse.Type == AdResponse.AdResponseType.DidShow)
                DidShow = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidHide)
                DidHide = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidClick)
                DidClick = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish)
            {
                DidFail = !(DidShow && DidHide && DidClick);
                OnTestComplete();
            }
        }
    }

    public class Show_Complete_CompleteTheShownAd<K, T> : Show_Test<K, T> 
        where K : IAdProvider where T : BaseAdFormat, new()
    {

        public Show_Complete_CompleteTheShownAd()
        { }
        public Show_Complete_CompleteTheShownAd(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) 
            : base(adManager, expontentialBackOffCallbackRunner) 
        { }

        /// <summary>
        /// Besides shown and hidden, the completed response itself must report DidComplete. In
        /// VungleAdProvider that value comes from IsCompletedView.
        /// </summary>
        protected override void OnAdEvent(AdResponse adResponse)
        {
            Debug.Log("AllTests: Show_Offerwall_CompletedOfferVariableShouldBeTrue-" + adResponse.Type + " " + adResponse.AdFormat);
            if (adResponse.Type == AdResponse.AdResponseType.DidShow)
                DidShow = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidHide)
                DidHide = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish)
            {
                DidFail = !(DidShow && DidHide && adResponse.DidComplete);
                OnTestComplete();
            }
        }
    }

    public class Show_ShowBannerAd_BannerAdShouldBeShownAndTriggerEvent<K, T> : Show_Test<K, T> 
        where K : IAdProvider where T : BannerAdFormat, new()
    {

        public Show_ShowBannerAd_BannerAdShouldBeShownAndTriggerEvent()
        { }
        public Show_ShowBannerAd_BannerAdShouldBeShownAndTriggerEvent(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) 
            : base(adManager, expontentialBackOffCallbackRunner) 
        { }

        /// <summary>
        /// A banner only needs DidShow before completed; hidden is not required.
        /// </summary>
        protected override void OnAdEvent(AdResponse adResponse)
        {
            if (adResponse.Type == AdResponse.AdResponseType.DidShow)
                DidShow = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish)
            {
                DidFail = !(DidShow);
                OnTestComplete();
            }
        }
    }

    public class Hide_HideBannerAd_BannerAdShouldBeHiddenAndTriggerEvent<K, T> : Base_Test<K, T> 
        where K : IAdProvider where T : BannerAdFormat
    {
        public Hide_HideBannerAd_BannerAdShouldBeHiddenAndTriggerEvent(IAdManager adManager, MonoBehaviour expontentialBackOffCallbackRunner) 
            : base(adManager, expontentialBackOffCallbackRunner)
        { }

        /// <summary>
        /// Passes if DidHide arrives before DidFinish. Only a completed response ends the
        /// test.
        /// </summary>
        protected override void OnAdEvent(AdResponse adResponse)
        {
            if (adResponse.Type == AdResponse.AdResponseType.DidHide)
                DidHide = true;

            if (adResponse.Type == AdResponse.AdResponseType.DidFinish)
            {
                DidFail = !(DidHide);
                OnTestComplete();
            }
        }

        protected override void OnRunTest()
        {
            // Unlike the show tests, this hides the banner for both the provider K and the format
            // T.
            adManager.Hide<K,T>();
        }
    }
}
