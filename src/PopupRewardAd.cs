/*
 * Offers a fixed jewel gift for watching a reward ad, limited by a daily allowance. On show, the
 * button is enabled or disabled by the player data check, and the text explains which. After the
 * ad completes, the gain effect plays, the daily view is recorded and the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupRewardAd : Popup
{
    [SerializeField]
    private Text textRewardCount;
    [SerializeField]
    private Text textRewardAdDesc;
    [SerializeField]
    private Button rewardAdButton;

    /// <summary>
    /// The same value sets the label, the RewardInfo handed to the ad and the size of the gain
    /// effect, so all three stay in step.
    /// </summary>
    private int rewardJewelCount = 20;

    public override void OnPopupShow()
    {
        base.OnPopupShow(); 

        textRewardCount.text = string.Format("+{0}",rewardJewelCount);

        if(PlayerDataManager.Instance.CanViewPopupRewardAd())
        {
            rewardAdButton.interactable = true;
            LocalizingStringManager.Instance.SetLangValue(textRewardAdDesc, "Popup_Reward_Ad_Desc");
        }
        else
        {
            rewardAdButton.interactable = false;
            LocalizingStringManager.Instance.SetLangValue(textRewardAdDesc, "Popup_Reward_Ad_No_More_Ad");
        }        
    }

    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }
    
    public void ViewRewardAD()
    {
        SoundManager.Instance.PlaySFX("mcpt_common_click");
        // GainEffect runs as the ad's completion callback, so the view is counted only for a
        // finished ad.
        AdMobManager.Instance.ShowRewardAd(new RewardInfo(RewardType.Jewel, rewardJewelCount), GainEffect);
    } 

    void GainEffect()
    {
        EffectManager.Instance.PlayEffect(RewardType.Jewel, EffectType.Spread_Move, rewardJewelCount, new Vector2(0.5f,0.5f),UIManager.Instance.GetJewelViewportPos());
        PlayerDataManager.Instance.ViewDailyRewardAd();
        OnPopupClose();
    }
}
