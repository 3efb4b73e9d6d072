/*
 * Fills in the end-of-run result screen. SetData reads the finished run from GameManager: tier,
 * score, song, collected jewels and bonus jewels. It records the best score, grants the bonus
 * jewels, plays a tier sound, suggests the next song and may open the review prompt on top. The
 * player can then toggle the song as a favourite, go back to the lobby, restart, or watch an ad
 * for the bonus again. The open and restart animations fade the CanvasGroup cached in Awake, so
 * Awake must run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGameResult : Popup
{
    [SerializeField]
    private TierUI tierUI;
    [SerializeField]
    private Text textSongName;
    [SerializeField]
    private Text textCollectedJewel;
    [SerializeField]
    private Text textrewardADJewel;
    [SerializeField]
    private Text textScore;
    [SerializeField]
    private GameObject newBestTag;
    [SerializeField]
    private Toggle likeToggle;
    [SerializeField]
    private LobbySongButton lobbySongButton;
    [SerializeField]
    private GameObject collectedJewelPanel;
    [SerializeField]
    private GameObject jewelRewardAdButton;

    private RectTransform RT;
    private CanvasGroup canvas;

    private void Awake()
    {
        RT = transform as RectTransform;
        canvas = GetComponent<CanvasGroup>();
    }

    public void SetData()
    {
        tierUI.ShowTier(GameManager.Instance.currentTier, true);

        // The displayed song number is one-based, so song id 0 appears as "1. " followed by its
        // localized name.
        textSongName.text = string.Format("{0}. " + LocalizingStringManager.Instance.GetSongName(GameManager.currentSong.id), GameManager.currentSong.id + 1);
        textScore.text = GameManager.Instance.currentScore.ToString();

        likeToggle.isOn = PlayerDataManager.Instance.IsFavoriteSong(GameManager.currentSong.id);
        // The best-score check must run before SetBestScore below; otherwise the new score would
        // already be stored and the tag would compare against itself.
        newBestTag.SetActive(PlayerDataManager.Instance.IsBestScore(GameManager.currentSong.id, GameManager.Instance.currentScore));

        PlayerDataManager.Instance.SetBestScore(GameManager.currentSong.id, GameManager.Instance.currentScore);
        
        int rewardAdJewelCount = GameManager.Instance.GetRewardJewelCount();

        // The panel total is the jewels picked up during play plus the bonus granted here.
        int gainJewelCount = GameManager.Instance.collectedJewel + rewardAdJewelCount;

        // The bonus is granted right away; the ad button only offers it a second time.
        if(rewardAdJewelCount > 0)
        {
            PlayerDataManager.Instance.GetReward(new RewardInfo(RewardType.Jewel, rewardAdJewelCount), EarnedBy.GameReward);
            EffectManager.Instance.PlayEffect(RewardType.Jewel, EffectType.Spread_Move, rewardAdJewelCount, new Vector2(0.5f,0.5f), UIManager.Instance.GetJewelViewportPos());
        }

        // Tiers 4 to 6 play the pink star sounds 01 to 03, so tier 5 plays pink_star_02. Tiers 1
        // to 3, and any tier above 6, use the plain star sound numbered by the tier itself.
        if(GameManager.Instance.currentTier > TierInfo.oneStepTierSize && GameManager.Instance.currentTier <= TierInfo.GetMaxTier())
        {
            SoundManager.Instance.PlaySFX("mcpt_result_popup_pink_star_0" + (GameManager.Instance.currentTier - TierInfo.oneStepTierSize));
        }
        else if(GameManager.Instance.currentTier > 0)
        {
            SoundManager.Instance.PlaySFX("mcpt_result_popup_star_0" + GameManager.Instance.currentTier);
        }

        if (gainJewelCount == 0)
        {
            collectedJewelPanel.SetActive(false);
        }
        else
        {
            collectedJewelPanel.SetActive(true);
            textCollectedJewel.text = string.Format("+{0}", gainJewelCount);
        }
        
        if (rewardAdJewelCount == 0)
        {
            jewelRewardAdButton.SetActive(false);
        }
        else
        {
            textrewardADJewel.text = string.Format("+{0}", rewardAdJewelCount);
            jewelRewardAdButton.SetActive(true);
        }

        List<SongData> songList = PlayerDataManager.Instance.GetRecommendedSongList();

        // With no recommended song the suggestion button is hidden; otherwise only the first
        // recommendation is shown.
        if(songList.Count == 0)
        {
            lobbySongButton.gameObject.SetActive(false);
        }
        else
        {
            lobbySongButton.SetData(songList[0], -1);
        }

        // The review prompt opens over this popup when the UI manager allows it.
        if(UIManager.Instance.CanShowReviewPopup())
        {
            PopupManager.Instance.Open(PopupType.PopupGoToReview);
        }
    }

    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }

    public override void PlayOpenAnimation()
    {
        // The size delta is set to zero and the panel starts fully transparent, then fades to
        // opaque over one second.
        RT.sizeDelta = Vector2.zero;
        canvas.alpha = 0f;

        DOTweenModuleUI.DOFade(canvas, 1f, 1f);
    }

    public void ToggleLikeCurrentSong(bool isOn)
    {
        if(GameManager.currentSong == null)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("mcpt_common_click");

        if(isOn)
        {
            PlayerDataManager.Instance.AddFavoriteSong(GameManager.currentSong.id);
        }
        else
        {
            PlayerDataManager.Instance.RemoveFavoriteSong(GameManager.currentSong.id);
        }
    }

    public void ExitGameScene()
    {
        SoundManager.Instance.PlaySFX("mcpt_common_click");
        SceneControlManager.Instance.LoadSceneAsync(SceneType.Lobby, LoadingType.Fade_Try_Other);
    }

    public void RestartGame()
    {
        // Game state is reset first, then the panel fades out over one second and closes only when
        // the fade completes.
        GameManager.Instance.Init();
        SoundManager.Instance.PlaySFX("mcpt_lobby_play");
        canvas.alpha = 1f;
        DOTweenModuleUI.DOFade(canvas, 0f, 1f).OnComplete(OnPopupClose);        
    }

    public void RewardAdBonusJewel()
    {
        // The ad is given the same bonus amount that SetData already granted.
        AdMobManager.Instance.ShowRewardAd(new RewardInfo(RewardType.Jewel, GameManager.Instance.GetRewardJewelCount()), RewardAdCallback);
    }

    void RewardAdCallback()
    {
        // The button is hidden so the bonus ad can be watched only once per result.
        jewelRewardAdButton.SetActive(false);

        int rewardAdJewelCount = GameManager.Instance.GetRewardJewelCount();

        // The label counts the bonus twice, once for the share granted in SetData and once for the
        // ad: 10 collected with a bonus of 5 shows "+20".
        textCollectedJewel.text = string.Format("+{0}", GameManager.Instance.collectedJewel + rewardAdJewelCount * 2);
        EffectManager.Instance.PlayEffect(RewardType.Jewel, EffectType.Spread_Move, rewardAdJewelCount,new Vector2(0.5f,0.5f), UIManager.Instance.GetJewelViewportPos());
    }
}
