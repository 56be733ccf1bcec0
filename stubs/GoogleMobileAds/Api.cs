// Stand-in for AdMob (GoogleMobileAds.Api): an ad loads at once (unless a test has the network fill none), and a shown ad plays to its end and reports so (rewarded: OnAdRewarded, then OnAdClosed).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Host hook: the network has no ad to fill any request, so every load fails.
        public static bool NoFill;

        static MobileAds()
        {
            UnityEngine.Engine.Resetting += () => { NoFill = false; };
        }

        public static void Initialize(string appId)
        {
            Debug.Log("AdMob: initialised (app " + appId + ")");
        }
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loaded at once, unlike the real SDK, which loads in the background.
            loaded = request != null && !string.IsNullOrEmpty(adUnitId) && !MobileAds.NoFill;
            Debug.Log(loaded ? "AdMob: interstitial " + adUnitId + " loaded" : "AdMob: interstitial failed to load");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("AdMob: interstitial is not loaded");
                return;
            }
            loaded = false;
            Debug.Log("AdMob: interstitial " + adUnitId + " shown and closed");
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        static RewardBasedVideoAd()
        {
            UnityEngine.Engine.Resetting += () => { instance = null; };
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null) instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        string loadedUnit;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (request == null || string.IsNullOrEmpty(adUnitId) || MobileAds.NoFill)
            {
                loadedUnit = null;
                Debug.Log("AdMob: rewarded video failed to load");
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = MobileAds.NoFill ? "No fill" : "Invalid request or ad unit id" });
                return;
            }
            // OnAdLoaded fires before LoadAd returns; the real SDK raises it later.
            loadedUnit = adUnitId;
            Debug.Log("AdMob: rewarded video " + adUnitId + " loaded");
            if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loadedUnit != null;
        }

        public void Show()
        {
            if (loadedUnit == null)
            {
                Debug.Log("AdMob: rewarded video is not loaded");
                return;
            }
            string unit = loadedUnit;
            loadedUnit = null;
            Debug.Log("AdMob: rewarded video " + unit + " played to its end");
            // Type and Amount are fixed here; the real ad reports those set for the ad unit.
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
