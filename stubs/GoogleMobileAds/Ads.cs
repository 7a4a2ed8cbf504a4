// Stand-in for the Google Mobile Ads SDK, an ad service that is not rebuilt here: every load succeeds, Show and
// Hide print one line naming the ad, a shown interstitial is closed and a shown rewarded video is watched to the end.
// An interstitial is used up once shown: it loads and shows no more.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public class AdClient
    {
        protected string id;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed, OnAdRewarded;
        public event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Loaded()
        {
            Console.WriteLine("Ad loaded: " + id);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        protected void Print(string what) => Console.WriteLine("Ad " + what + ": " + id);
        protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
        protected void Rewarded() => OnAdRewarded?.Invoke(this, EventArgs.Empty);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class BannerView : AdClient
    {
        public BannerView(string id, AdSize size, AdPosition position) => this.id = id;
        public void LoadAd(AdRequest request) => Loaded();
        public void Show() => Print("shown");
        public void Hide() => Print("hidden");
    }

    public class InterstitialAd : AdClient
    {
        bool used;
        public InterstitialAd(string id) => this.id = id;

        public void LoadAd(AdRequest request)
        {
            if (!used) Loaded();
        }

        public void Show()
        {
            if (used) return;
            used = true;
            Print("shown");
            Closed();
        }

        public void Destroy() => used = true;
    }

    public class RewardBasedVideoAd : AdClient
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string id)
        {
            this.id = id;
            Loaded();
        }

        public void Show()
        {
            Print("shown");
            Rewarded();
        }
    }
}
