/*
 * Asks the player to rate the game, but closes itself at once if a review is already recorded or
 * the run's tier is too low for its mode. Choosing to review marks the review as done and opens
 * the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupGoToReview : Popup
{
    public override void OnPopupShow()
    {
        base.OnPopupShow();
        
        if(PlayerDataManager.Instance.IsAlreadyReview())
        {
            OnPopupClose();
            return;
        }

        // Because && binds before ||, this reads as Star mode below tier 3, or Crown mode below
        // tier 6.
        if(GameManager.Instance.currentMode.type == ModeType.Star && GameManager.Instance.currentTier < TierInfo.oneStepTierSize
        || GameManager.Instance.currentMode.type == ModeType.Crown && GameManager.Instance.currentTier < TierInfo.GetMaxTier())
        {
            OnPopupClose();
        }
    }

    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }

    public void GoToReview()
    {
        OnPopupClose();
        PlayerDataManager.Instance.SetReview();

        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }
}
