// Stand-in for the ads service (GoogleMobileAds.Api): no network here, so a request loads a blank ad.
// Show/Hide/Destroy print "ad <kind> <what>"; events reach handlers from the frame loop on a later
// frame, never inside LoadAd or Show.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public class Reward : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class CustomNativeTemplateAd
    {
        public void PerformClick(string assetName) { }
    }

    public class NativeExpressAdView { }

    // A loaded banner shows itself, as the service's banners do; once destroyed it can't be used.
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool shown, destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) => Host.Post(() => { if (destroyed) return; OnAdLoaded?.Invoke(this, EventArgs.Empty); Show(); });

        void Alive()
        {
            if (destroyed) throw new ObjectDisposedException("ad banner");
        }

        public void Show()
        {
            Alive();
            if (shown) return;
            shown = true;
            Debug.Log("ad banner show");
        }

        public void Hide()
        {
            Alive();
            if (!shown) return;
            shown = false;
            Debug.Log("ad banner hide");
        }

        public void Destroy()
        {
            Alive();
            destroyed = true;
            shown = false;
            Debug.Log("ad banner destroy");
        }
    }

    // Once shown, the player closes it on a later frame.
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Host.Post(() => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("ad interstitial show");
            Host.Post(() => OnAdOpening?.Invoke(this, EventArgs.Empty));
            Host.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }

        public void Destroy() => Debug.Log("ad interstitial destroy");
    }

    // Once shown, the video raises Opening, Started, Rewarded and Closed, as if watched to the end.
    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Host.Post(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));

        public void Show()
        {
            Debug.Log("ad video show");
            Host.Post(() => OnAdOpening?.Invoke(this, EventArgs.Empty));
            Host.Post(() => OnAdStarted?.Invoke(this, EventArgs.Empty));
            Host.Post(() => OnAdRewarded?.Invoke(this, new Reward()));
            Host.Post(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }
}
