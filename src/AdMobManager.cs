/*
 * Loads and shows banner, interstitial and rewarded video ads through Google Mobile Ads, and
 * grants in-game rewards after a rewarded video finishes. Awake initializes the SDK and preloads
 * all three formats. A reward passes through three steps: ShowRewardAd stores the reward and
 * callback, the SDK's rewarded event only sets a flag, and Update then grants the reward, runs the
 * callback, clears the state and loads the next video.
 */
using System;
using GoogleMobileAds.Api;

public class AdMobManager : MonoSingleton<AdMobManager>
{
    private InterstitialAd interstitial;
    private BannerView banner;
    private RewardBasedVideoAd rewardBasedVideoAd;

    /// <summary>
    /// Counts interstitial requests skipped since the last one was shown.
    /// </summary>
    private int showInterstitialCount;

    /// <summary>
    /// Set from the SDK event and consumed in Update, so the reward grant and callback run in
    /// Unity's frame loop.
    /// </summary>
    private bool isReadyToReward;
    private RewardInfo rewardInfo;
    private Action callback;
	
    public override void Awake()
    {
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

        RequestBanner();
        RequestInterstitial();
        RequestReward();
    }

	// 배너 광고 불러오기
	public void RequestBanner()
	{
        var adUnitId = "ca-app-pub-0000000000000000/0000000001";

        banner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();

        banner.LoadAd(request);
	}

	// 전면 광고 불러오기
	public void RequestInterstitial()
	{
        var adUnitId = "ca-app-pub-0000000000000000/0000000002";

        // Each skipped show requests a new ad, so the one it replaces is released first.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

	// 리워드 광고 불러오기
	public void RequestReward()
	{
        var adUnitId = "ca-app-pub-0000000000000000/0000000003";

        rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        // The instance is shared and requested again after each video, so the handler is added once.
        rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        
        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideoAd.LoadAd(request, adUnitId);
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        isReadyToReward = true;
    }

    public void ShowInterstitial()
    {
        // 전면 광고 x 횟수 초과 or 광고 load 실패 등
        // 전면 광고가 안뜰경우 다음 기회에 뜰수있도록 광고 다시 요청
        if (interstitial.IsLoaded() == false || showInterstitialCount < 2)
        {
            // Each skipped call adds one and reloads. A loaded ad shows on the third call at the
            // earliest: calls one and two raise the count to 1 and 2, and call three shows the ad
            // and resets the count to 0.
            showInterstitialCount += 1;
            RequestInterstitial();
            return;
        }

        interstitial.Show();
        
        showInterstitialCount = 0;
    }

	// 배너 광고 표시
	public void ShowBannerAd()
	{
        banner.Show();
    }

    // 배너 광고 숨기기
    public void HideBannerAd()
    {
        banner.Hide();
    }

	// 보상형 광고
	public void ShowRewardAd(RewardInfo rewardInfo, Action callback = null)
	{
        // 로드 실패 시
        if (rewardBasedVideoAd.IsLoaded() == false)
        {
            DebugX.Log("RewardAd Not Loaded!!");
            // The caller gets no callback here; the video is only requested for a later attempt.
            RequestReward();
            return;
        }

        DebugX.Log("RewardAd Show!!");

        // Overwrites any earlier pending reward info and callback.
        this.rewardInfo = rewardInfo;
        this.callback = callback;

        rewardBasedVideoAd.Show();
    }

    public float CalculateBannerHeight()
    {
        if (banner == null)
        {
            // Returns 0 before the banner exists.
            return 0;
        }

        return banner.GetHeightInPixels();
    }

    private void Update()
    {
        if (isReadyToReward)
        {
            PlayerDataManager.Instance.GetReward(rewardInfo, EarnedBy.RewardAD);
            PlayerDataManager.Instance.AddTotalRewardAdCount();

            if (callback != null)
            {
                callback();
            }

            isReadyToReward = false;
            // Cleared after the callback, so the next video starts with no pending reward.
            callback = null;
            rewardInfo = null;

            RequestReward();
        }
    }
}
