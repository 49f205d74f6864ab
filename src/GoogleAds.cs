/*
 * Keeps one persistent ad object that loads a banner, an interstitial and a rewarded video through
 * the Google Mobile Ads API, and exposes static show and hide calls. Awake picks the banner size
 * and keeps the first instance across scenes; Start wires the video events and requests all three
 * ads. Closing an interstitial or video requests the next one, and a rewarded video runs the
 * action set through SetActionWhenAdRewarded. Click delegates fire when an ad sends the user out
 * of the app.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class GoogleAds : MonoBehaviour
{
    /// <summary>
    /// Set by the first object to wake; later copies destroy themselves.
    /// </summary>
    public static GoogleAds Instance;

    [Header("Banner Infor")]
    public string BannerId;
    public AdPosition BannerPosition;
    public BannerSize BannerSize;
    private BannerView bannerView;
    private AdSize adSize;

    [Header("Full Infor")]
    public string FullId;
    private InterstitialAd interstitial;

    [Header("Video Infor")]
    public string VideoId;
    private RewardBasedVideoAd rewardBasedVideo;
    private Action rewardAction;

    public delegate void AdsClickDelegete();

    public AdsClickDelegete OnBannerClick;
    public AdsClickDelegete OnFullClick;
    public AdsClickDelegete OnVideoClick;

    /// <summary>
    /// True after a video loads, reset to false whenever a new video is requested.
    /// </summary>
    public bool videoAdsLoaded;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Runs in Awake so adSize is set before Start builds the banner.
            GetSize();
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(gameObject);
    }

    void Start()
    {
        // Initializes the Unity Ads SDK before the Google ad setup.
        UnityEngine.Advertisements.Advertisement.Initialize("UNITY_ADS_GAME_ID");
        // RewardBasedVideoAd is a shared instance, so handlers are added to it once here.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdLoaded += (sender, arg) =>
        {
            Debug.Log("video ad loaded successfully");
            videoAdsLoaded = true;
        };

        // Each closed video triggers a fresh request, so one is ready for the next ShowVideo call.
        rewardBasedVideo.OnAdClosed += (sender, args) =>
        {
            RequestRewardBasedVideo();
        };

        rewardBasedVideo.OnAdLeavingApplication += (sender, args) =>
        {
            OnVideoClick();
        };

        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;

        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // The reward action runs only when the ad reports a reward, not on close; it stays set for
        // later videos until replaced.
        rewardBasedVideo.OnAdRewarded += (sender, arg) =>
        {
            if (rewardAction != null)
                rewardAction();
        };

        RequestBanner();

        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    public void SetActionWhenAdRewarded(Action action)
    {
        this.rewardAction = action;
    }

    private void GetSize()
    {
        switch (BannerSize)
        {
            case global::BannerSize.Banner:
                adSize = AdSize.Banner;
                break;
            case global::BannerSize.IABBanner:
                adSize = AdSize.IABBanner;
                break;
            case global::BannerSize.Leaderboard:
                adSize = AdSize.Leaderboard;
                break;
            case global::BannerSize.MediumRectangle:
                adSize = AdSize.MediumRectangle;
                break;
            case global::BannerSize.SmartBanner:
                adSize = AdSize.SmartBanner;
                break;
        }
    }

    #region banner

    void RequestBanner()
    {
        // The banner is created and loaded once in Start; ShowBanner and HideBanner only toggle
        // it.
        this.bannerView = new BannerView(BannerId, adSize, BannerPosition);
        bannerView.OnAdLeavingApplication += (sender, args) => { OnBannerClick(); };

        AdRequest request = new AdRequest.Builder()
            .AddTestDevice("TEST_DEVICE_ID")
            .Build();

        this.bannerView.LoadAd(request);
    }

    public static void ShowBanner()
    {
        if (Instance != null)
            Instance.bannerView.Show();
    }

    public static void HideBanner()
    {
        if (Instance != null)
            Instance.bannerView.Hide();
    }

    #endregion

    #region full

    void RequestInterstitial()
    {
        // An old interstitial is destroyed before a new one replaces it, since each object serves
        // one ad.
        if (this.interstitial != null)
            this.interstitial.Destroy();
        this.interstitial = new InterstitialAd(FullId);

        // Closing reloads, so the next ShowFull normally finds an ad ready.
        this.interstitial.OnAdClosed += (sender, args) => { RequestInterstitial(); };

        this.interstitial.OnAdLeavingApplication += (sender, args) => { OnFullClick(); };

        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    public static void ShowFull()
    {
        Debug.Log("call show full");
        if (Instance != null)
        {
            Debug.Log("instance not null");

            // When no ad is ready, nothing shows this time; a new request is made for the next
            // call.
            if (Instance.interstitial.IsLoaded())
            {
                Instance.interstitial.Show();
            }
            else
            {
                Instance.RequestInterstitial();
            }
        }
    }

    #endregion

    #region video

    void RequestRewardBasedVideo()
    {
        Debug.Log("Request video ads");

        AdRequest request = new AdRequest.Builder().Build();

        // Cleared before loading so the flag reflects only the pending request.
        videoAdsLoaded = false;

        rewardBasedVideo.LoadAd(request, VideoId);
    }

    public void ShowVideo()
    {
        // If no video is loaded, a new one is requested and the user sees a message instead.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            RequestRewardBasedVideo();
            NotificationManager.Instance.ShowMessage("Reward ads not found!");
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received.");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: "
                             + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    /// <summary>
    /// Not attached to OnAdRewarded in Start; the lambda there runs rewardAction instead.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for "
                            + amount.ToString() + " " + type);      
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion 
}
