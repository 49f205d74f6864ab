// Stand-in for the Google Mobile Ads plug-in: the shared rewarded video, loaded at once and watched to the end at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd()
        {
            // A fresh shared instance per test: nothing loaded, no handlers.
            UnityPlayer.Resetting += () => Instance = new RewardBasedVideoAd();
        }

        public static RewardBasedVideoAd Instance { get; private set; } = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;

        private RewardBasedVideoAd() { }

        public event EventHandler<EventArgs> OnAdLoaded;
        // Never raised: loads always succeed.
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        // Never raised: the stand-in never leaves the application.
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("[Ads] rewarded video " + adUnitId + " loaded");
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Opening, started, rewarded, closed, in that order; does nothing if nothing is loaded.</summary>
        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[Ads] rewarded video not loaded, nothing shown");
                return;
            }
            loaded = false;
            Debug.Log("[Ads] rewarded video " + adUnitId + " shown");
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
