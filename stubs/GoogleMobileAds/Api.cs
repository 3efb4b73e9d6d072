// Stand-in for the Google Mobile Ads Unity plugin (old GoogleMobileAds.Api): the ad service is not
// rebuilt. Ads "load" at once and print what they are asked; a rewarded video shown reports itself
// watched, as a user who watches to the end. No ads are fetched or shown.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.Error.WriteLine("[ads] initialize " + appId);
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public enum AdSize { SmartBanner }
    public enum AdPosition { Bottom }

    public class BannerView
    {
        readonly string unitId;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) => Console.Error.WriteLine("[ads] banner load " + unitId);
        public void Show() => Console.Error.WriteLine("[ads] banner show");
        public void Hide() => Console.Error.WriteLine("[ads] banner hide");
        public float GetHeightInPixels() => 0;
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public InterstitialAd(string adUnitId) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) { loaded = true; Console.Error.WriteLine("[ads] interstitial load " + unitId); }
        public bool IsLoaded() => loaded;
        public void Show() { loaded = false; Console.Error.WriteLine("[ads] interstitial shown"); }
        public void Destroy() => loaded = false;
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<Reward> OnAdRewarded;
        bool loaded;
        public void LoadAd(AdRequest request, string adUnitId) { loaded = true; Console.Error.WriteLine("[ads] rewarded video load " + adUnitId); }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            loaded = false;
            Console.Error.WriteLine("[ads] rewarded video watched");
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
