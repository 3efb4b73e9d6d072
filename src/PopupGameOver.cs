/*
 * Runs the revive offer shown when a run fails. On show it works out the jewel price and picks
 * between a free restart and a paid or ad restart. It sets the tier stars and the rows still
 * needed for the next tier, then starts a ten second countdown. The player can revive by paying
 * jewels or watching a reward ad; both paths close the popup and restart play. If the countdown
 * runs out, the popup closes and the game result opens. The restart counters on GameManager are
 * read here to set the price and written here on each revive, so the price grows with each paid
 * revive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGameOver : Popup
{
    /// <summary>
    /// Countdown length in seconds; also the divisor that turns the remaining time into the timer
    /// image's fill ratio.
    /// </summary>
    private const float startRemainTime = 10f;

    /// <summary>
    /// Kept so OnPopupClose can stop the same countdown instance it started.
    /// </summary>
    private IEnumerator remainTimeCoroutine;

    [Header("PopupGameOver")]
    [SerializeField]
    private TierUI tierUI;
    [SerializeField]
    private Image remainTimerImage;
    [SerializeField]
    private Image restartJewelImage;
    [SerializeField]
    private GameObject rewardAdRestartButton;
    [SerializeField]
    private Text remainTimeText;
    [SerializeField]
    private Text remainScoreText;
    [SerializeField]
    private Text restartCostText;
    [SerializeField]
    private Text restartFreeText;

    public override void OnPopupShow()
    {
        base.OnPopupShow();
        int jewelCost = GetRestartCost();

        // A zero price means a free revive, so the jewel icon, the price and the ad button are
        // hidden and only the free label shows.
        if(jewelCost == 0)
        {
            restartJewelImage.gameObject.SetActive(false);
            restartCostText.gameObject.SetActive(false);

            rewardAdRestartButton.SetActive(false);
            restartFreeText.gameObject.SetActive(true);
        }
        else
        {
            rewardAdRestartButton.SetActive(true);
            restartJewelImage.gameObject.SetActive(true);
            restartCostText.gameObject.SetActive(true);

            restartFreeText.gameObject.SetActive(false);

            restartCostText.text = string.Format("x{0}", jewelCost);
        }

        tierUI.ShowTier(GameManager.Instance.currentTier, true);
        int currentRow = GameBoardManager.Instance.GetCurrentRow();
        
        int goalRow;

        // At the top tier there is no next goal; a goal of -1 makes the remaining count negative
        // once any row is played, which selects the other message below.
        if(GameManager.Instance.currentTier >= TierInfo.GetMaxTier())
        {
            goalRow = -1;
        }
        else
        {
            // The goal row for the next tier is taken by position within the current tier step.
            goalRow = GameManager.currentSong.song.tierUpgradeRowList[(GameManager.Instance.currentTier) % TierInfo.oneStepTierSize];
        }

        // Rows still needed, counting the goal row itself: with a goal of 50 and current row 40
        // this gives 11.
        int remainrow = goalRow - currentRow + 1;
        
        if(remainrow >= 0)
        {
            LocalizingStringManager.Instance.SetLangValueParam(remainScoreText, "Popup_GameOver_RemainScore", remainrow.ToString());
        }
        else
        {
            LocalizingStringManager.Instance.SetLangValue(remainScoreText, "Popup_GameOver_BetTier");
        }

        remainTimeCoroutine = RemainTimeCoroutine();
        StartCoroutine(remainTimeCoroutine);
    }

    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }

    public void GameOver()
    {
        OnPopupClose();
        GameManager.Instance.ShowGameResult();
    }

    public override void OnPopupClose()
    {
        if(remainTimeCoroutine != null)
        {
            StopCoroutine(remainTimeCoroutine);
        }

        base.OnPopupClose();
    }

    IEnumerator RemainTimeCoroutine()
    {
        float remainTime = startRemainTime;

        while(remainTime > 0)
        {
            // Time only runs down while this popup is on top, so a warning or another popup opened
            // over it pauses the countdown.
            if(PopupManager.Instance.GetCurrentPopup() == this)
            {
                // The label truncates, so 9.7 seconds shows as 9, and the last fraction of a
                // second shows as 0.
                remainTimeText.text = ((int)remainTime).ToString();
                remainTimerImage.fillAmount = remainTime / startRemainTime;
                remainTime -= Time.deltaTime;  
            }

            yield return null; 
        }

        // Reached only when the timer runs out without a revive.
        GameOver();
    }

    public void RewardAdRestart()
    {
        // ReviveByAd is passed as the completion callback, so the revive happens only once the ad
        // reports completion.
        AdMobManager.Instance.ShowRewardAd(null, ReviveByAd);
    }

    void ReviveByAd()
    {
        // Ad revives add to restartCount but not to restartFreeCount, so they count toward
        // doubling the next jewel price.
        GameManager.Instance.restartCount++;
        AppEventManager.Instance.SendGameContinuedAppEvent(CostType.AD, 0);
        Revive();
    }

    void Revive()
    {
        OnPopupClose();
        SoundManager.Instance.PlaySFX("mcpt_ingame_revive");
        GameManager.Instance.SetGameRestart();
    }

    public void UseJewelRestart()
    {
        int jewelCost = GetRestartCost();

        // An equal balance is enough, and a free revive always passes because the cost is 0.
        if(PlayerDataManager.Instance.GetOwnJewel() >= jewelCost)
        {
            PlayerDataManager.Instance.UseJewel(jewelCost, ConsumedBy.Continue);
            Revive();

            // Free revives are counted separately so GetRestartCost can leave them out of the
            // doubling.
            if(jewelCost == 0)
            {
                GameManager.Instance.restartFreeCount++;
            }

            GameManager.Instance.restartCount++;
            
            if(jewelCost == 0)
            {
                AppEventManager.Instance.SendGameContinuedAppEvent(CostType.Free, jewelCost);
            }
            else
            {
                AppEventManager.Instance.SendGameContinuedAppEvent(CostType.Jewel, jewelCost);
            }
        }
        else
        {
            PopupWarning popup = PopupManager.Instance.Open(PopupType.PopupWarning) as PopupWarning;
            popup.SetData(WarningMessageType.Not_Enough_Jewel);
        }
    }

    int GetRestartCost()
    {
        // Only the very first revive at tier 0 is free.
        if(GameManager.Instance.currentTier == 0 && GameManager.Instance.restartCount == 0)
        {
            return 0;
        }

        int restartCost = 5;
        
        // Doubles 5 once per revive that was not free, at most four times, giving 5, 10, 20, 40,
        // then 80 from then on. Example: restartCount 3 with restartFreeCount 1 leaves 2 counted
        // revives, so the price is 20.
        for(int i = 0; i < GameManager.Instance.restartCount - GameManager.Instance.restartFreeCount && i < 4; i++)
        {
            restartCost *= 2;
        }

        return restartCost;
    }
}
