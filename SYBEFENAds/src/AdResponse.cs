using System;

namespace SYBEFEN.Ads
{
    public class AdResponse
    {
        public class AdResponseBuilder
        {
            public AdResponseType Type { get; private set; }
            public IAdProvider AdProvider { get; private set; }
            public BaseAdFormat AdFormat { get; private set; }
            public string Message { get; private set; }
            public bool DidComplete { get; private set; }
            public bool DidClick { get; private set; }
            public int RewardAmount { get; protected set; }
            public bool DidFail { get; protected set; }

            public AdResponseBuilder(AdResponseType type)
            {
                Type = type;
            }

            public AdResponseBuilder(BaseAdFormat adFormat, AdResponseType type)
            {
                AdFormat = adFormat;
                Type = type;
            }

            public AdResponseBuilder SetAdProvider(IAdProvider adProvider)
            {
                AdProvider = adProvider;
                return this;
            }

            public AdResponseBuilder SetAdFormat(BaseAdFormat adFormat)
            {
                AdFormat = adFormat;
                return this;
            }

            public AdResponseBuilder SetMessage(string message)
            {
                Message = message;
                return this;
            }

            public AdResponseBuilder SetDidComplete(bool didComplete)
            {
                DidComplete = didComplete;
                return this;
            }

            public AdResponseBuilder SetDidClick(bool didClick)
            {
                DidClick = didClick;
                return this;
            }

            public AdResponseBuilder SetRewardAmount(int rewardAmount)
            {
                RewardAmount = rewardAmount;
                return this;
            }

            public AdResponseBuilder SetDidFail(bool didFail)
            {
                DidFail = didFail;
                return this;
            }

            public AdResponse Build()
            {
                return new AdResponse(this);
            }
        }

        public enum AdResponseType
        {
            /// Called when the ad system has finished and will close.
            DidFinish,
            /// Called when an ad did show.
            DidShow,
            /// Called when the ad will hide.
            DidHide,
            /// Called when the ad has been clicked.
            DidClick,
            /// Called when a ad failed to display.
            DidFailToShow,
            /// Called when the ad system has received a new ad to cache and display next.
            DidCache,
            /// Called when the ad system has failed to receive ad assets. 
            /// This can happen due to network or server issues. 
            /// Check the connection and try again.
            DidFailToCache,
            /// Called when the ad system has received an error.
            DidRecieveError,
        }

        public AdResponseType Type { get; protected set; }
        public IAdProvider AdProvider { get; protected set; }
        public BaseAdFormat AdFormat { get; protected set; }
        public string Message { get; protected set; }
        public bool DidComplete { get; protected set; }
        public bool DidClick { get; protected set; }
        public int RewardAmount { get; protected set; }
        public bool DidFail { get; protected set; }

        private AdResponse(AdResponseBuilder builder)
        {
            Type = builder.Type;
            AdProvider = builder.AdProvider;
            AdFormat = builder.AdFormat;
            Message = builder.Message;
            DidComplete = builder.DidComplete;
            DidClick = builder.DidClick;
            RewardAmount = builder.RewardAmount;
            DidFail = builder.DidFail;
        }
    }
}
