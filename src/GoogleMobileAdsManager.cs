/*
 * Keeps a single ads object alive across scenes that holds one interstitial, one rewarded video
 * and at most one banner. Awake starts loading both full-screen ads, and when either is closed its
 * handler requests a fresh one, so the next show finds an ad ready or loading. The show methods do
 * nothing unless an ad has loaded, except that an unready rewarded video is requested again. An
 * earned reward adds rockets to GameControl, saves, and tells any RocketManager and LevelManager
 * in the scene.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one ads object across scenes: an interstitial and a rewarded video always loading, and the banners.
/// </summary>
public class GoogleMobileAdsManager : MonoBehaviour {

    public static GoogleMobileAdsManager Instance;

    private const string bannerId = "ca-app-pub-YOUR_ID/banner";
    private const string interstitialId = "ca-app-pub-YOUR_ID/interstitial";
    private const string rewardedVideoId = "ca-app-pub-YOUR_ID/rewarded";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardedAd rewardBasedVideo;

    /// <summary>
    /// False both when no ad was requested and while a request is still loading or has failed.
    /// </summary>
    public bool isInterstitialReady
    {
        get { return interstitial != null && interstitial.IsLoaded(); }
    }

    public bool isRewardBasedVideoReady
    {
        get { return rewardBasedVideo != null && rewardBasedVideo.IsLoaded(); }
    }

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            RequestInterstitial();
            RequestRewardBasedVideo();
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void RequestInterstitial()
    {
        // The previous interstitial is destroyed before a new object is built, so only one exists;
        // a new object is made for every load.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void RequestRewardBasedVideo()
    {
        rewardBasedVideo = new RewardedAd(rewardedVideoId);
        rewardBasedVideo.OnUserEarnedReward += HandleUserEarnedReward;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        if (isInterstitialReady)
        {
            interstitial.Show();
        }
    }

    public void ShowRewardBasedVideo()
    {
        if (isRewardBasedVideoReady)
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // An unready video is asked for again, so the tap shows nothing now and a later tap
            // may succeed once loading ends.
            RequestRewardBasedVideo();
        }
    }

    public void RequestBanner()
    {
        LoadBanner(AdPosition.Bottom);
    }

    // The level editor keeps the bottom of the screen for its brick palette.
    public void RequestBannerLevelEditor()
    {
        LoadBanner(AdPosition.Top);
    }

    private void LoadBanner(AdPosition position)
    {
        // Hiding first keeps at most one banner, so switching between the bottom and the top
        // position replaces the old banner.
        HideBanner();
        bannerView = new BannerView(bannerId, AdSize.SmartBanner, position);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            // Cleared so a second HideBanner call finds nothing to destroy.
            bannerView = null;
        }
    }

    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        RequestInterstitial();
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardBasedVideo();
    }

    // The ad unit's reward is a number of rockets.
    void HandleUserEarnedReward(object sender, Reward args)
    {
        // Amount is a double and the cast drops the fraction, so 2.9 gives 2 rockets; the rockets
        // are added and saved before the UI is refreshed, so the button and menu see the new
        // count.
        GameControl.control.Rockets += (int)args.Amount;
        GameControl.control.Save();
        RocketManager rocketManager = FindObjectOfType<RocketManager>();
        if (rocketManager != null)
        {
            rocketManager.CheckRocketsButton();
        }
        LevelManager levelManager = FindObjectOfType<LevelManager>();
        if (levelManager != null)
        {
            levelManager.ShowAcceptRewardMenu();
        }
    }
}
