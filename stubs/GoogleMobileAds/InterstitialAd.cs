// Stand-in for the Google Mobile Ads plug-in: a full-screen ad that loads at once and is "watched" at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        static InterstitialAd()
        {
            UnityPlayer.Resetting += () => ShowCount = 0;
        }

        /// <summary>How many interstitials have been shown (for tests).</summary>
        public static int ShowCount { get; private set; }

        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        // Never raised: the stand-in never leaves the application.
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[Ads] interstitial " + adUnitId + " loaded");
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>Frees the ad: it is no longer loaded.</summary>
        public void Destroy()
        {
            loaded = false;
        }

        /// <summary>Opens and closes at once; does nothing if nothing is loaded.</summary>
        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[Ads] interstitial " + adUnitId + " not loaded, nothing shown");
                return;
            }
            loaded = false;
            ShowCount++;
            Debug.Log("[Ads] interstitial " + adUnitId + " shown");
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
