// Stand-in for the mobile ads SDK (GoogleMobileAds.Api): banners, interstitials and rewarded videos. A request
// loads at once; showing an ad raises its closed event, a rewarded video first raises the reward.
// Host API (namespace GoogleMobileAds, not SDK API): MobileAdsHost.Shown (what was shown, in order: "Interstitial",
// "RewardedAd", "Banner:Top"/"Banner:Bottom"), MobileAdsHost.Banners (live banners; BannerView.IsVisible, Position),
// MobileAdsHost.BannerVisible, MobileAdsHost.NoFill (requests load nothing), MobileAdsHost.RewardType/RewardAmount
// (the reward a rewarded video gives, default "Rockets" x 3), MobileAdsHost.Reset().
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds
{
    public static class MobileAdsHost
    {
        public static readonly List<string> Shown = new List<string>();
        public static readonly List<BannerView> Banners = new List<BannerView>();
        public static bool NoFill;
        public static string RewardType = "Rockets";
        public static double RewardAmount = 3;

        public static bool BannerVisible { get { return Banners.Exists(b => b.IsVisible); } }

        public static void Reset()
        {
            Shown.Clear();
            Banners.Clear();
            NoFill = false;
            RewardType = "Rockets";
            RewardAmount = 3;
        }
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    // The screen-wide banner size is the only one the game asks for.
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize() { }
    }

    public class AdRequest
    {
        private AdRequest() { }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public AdPosition Position { get; private set; }
        public bool IsVisible { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Position = position;
            MobileAdsHost.Banners.Add(this);
        }

        // A loaded banner shows itself.
        public void LoadAd(AdRequest request)
        {
            if (!MobileAdsHost.NoFill) Show();
        }

        public void Show()
        {
            if (IsVisible || !MobileAdsHost.Banners.Contains(this)) return;
            IsVisible = true;
            MobileAdsHost.Shown.Add("Banner:" + Position);
        }

        public void Destroy()
        {
            IsVisible = false;
            MobileAdsHost.Banners.Remove(this);
        }
    }

    // What an interstitial and a rewarded video share: a request loads at once (unless NoFill); showing uses it up.
    public abstract class FullScreenAd
    {
        protected bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            loaded = !MobileAdsHost.NoFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Shown();
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        protected abstract void Shown();
    }

    public class InterstitialAd : FullScreenAd
    {
        public InterstitialAd(string adUnitId) { }

        protected override void Shown()
        {
            MobileAdsHost.Shown.Add("Interstitial");
        }

        public void Destroy()
        {
            loaded = false;
        }
    }

    public class RewardedAd : FullScreenAd
    {
        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) { }

        protected override void Shown()
        {
            MobileAdsHost.Shown.Add("RewardedAd");
            if (OnUserEarnedReward != null) OnUserEarnedReward(this, new Reward { Type = MobileAdsHost.RewardType, Amount = MobileAdsHost.RewardAmount });
        }
    }
}
