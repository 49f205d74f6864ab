// Stand-in for the Google Mobile Ads plug-in: a banner that loads at once and records whether it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        static BannerView()
        {
            UnityPlayer.Resetting += () => Latest = null;
        }

        /// <summary>The banner made last (for tests).</summary>
        public static BannerView Latest { get; private set; }

        private readonly string adUnitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.size = adSize;
            this.position = position;
            Latest = this;
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        // Never raised: the stand-in never leaves the application.
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public bool IsShowing { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[Ads] banner " + adUnitId + " (" + size + ", " + position + ") loaded");
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            IsShowing = true;
            Debug.Log("[Ads] banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            IsShowing = false;
            Debug.Log("[Ads] banner " + adUnitId + " hidden");
        }
    }
}
