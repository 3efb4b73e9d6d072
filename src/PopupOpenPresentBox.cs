/*
 * Runs the gift box reveal. SetData resets the popup to a closed box and sets how many rewards it
 * holds. Taps count down until the box opens. Opening rolls each reward from a percentage table,
 * sizes the amount by the current song's difficulty, grants it, reports it, and shows it in one
 * reward slot. The shake and open animations are built once in Start and replayed on each use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupOpenPresentBox : Popup
{
    RewardInfo[] rewards;
    /// <summary>
    /// Taps still needed before the box opens; with 1, the first tap opens it, and any higher value
    /// would shake the box on each earlier tap.
    /// </summary>
    int remainTapCount = 1;

    /// <summary>
    /// Number of rewards to roll; at most rewardImages.Length of them are rolled, because rolling
    /// happens inside the slot loop.
    /// </summary>
    int openPresentCount;

    [Header("PopupOpenPresentBox")]
    [SerializeField]
    GameObject presentBoxColse;

    [SerializeField]
    GameObject presentBoxOpen;

    [SerializeField]
    Button claimButton;

    [SerializeField]
    Text presentBoxDesc;

    [SerializeField]
    RewardUI[] rewardImages;

    Sequence tapTweenSequence;
    Sequence openTweenSequence;

    void Start()
    {
        tapTweenSequence = DOTween.Sequence();

        tapTweenSequence.Append(presentBoxColse.transform.DOShakeRotation(0.09f, 30f * Vector3.forward, 10, 90f, true));
        tapTweenSequence.Append(presentBoxColse.transform.DOShakeRotation(0.09f, -30f * Vector3.forward, 10, 90f, true));

        // Auto-kill is off so the same sequences survive completion and can be replayed with
        // Restart on every tap and every opening.
        tapTweenSequence.SetAutoKill(false);

        // The shake is paused at creation so it plays only when a tap restarts it.
        tapTweenSequence.Pause();

        openTweenSequence = DOTween.Sequence();

        openTweenSequence.Append(presentBoxOpen.transform.DOScale(1.5f, 0.3f).SetEase(Ease.OutBack));

        openTweenSequence.SetAutoKill(false);
    }

    public void TapPresentBox()
    {
        remainTapCount--;

        if(remainTapCount > 0)
        {
            tapTweenSequence.Restart();
            return;
        }

        OpenPresentBox();
    }

    void OpenPresentBox()
    {
        presentBoxColse.SetActive(false);

        presentBoxOpen.SetActive(true);
        presentBoxDesc.gameObject.SetActive(false);
        claimButton.gameObject.SetActive(true);
        SoundManager.Instance.PlaySFX("mcpt_box_open");

        openTweenSequence.Restart();

        // Slots past openPresentCount are hidden. Each shown slot gets a freshly rolled reward,
        // which is granted to the player and reported as an app event in the same step.
        rewards = new RewardInfo[openPresentCount];

        for(int i = 0 ; i < rewardImages.Length; i++)
        {
            if(i >= openPresentCount)
            {
                rewardImages[i].gameObject.SetActive(false);
            }
            else
            {
                rewards[i] = GetPresentBoxReward();
                rewardImages[i].gameObject.SetActive(true);
                rewardImages[i].SetRewardUI(rewards[i]);
                PlayerDataManager.Instance.GetReward(rewards[i], EarnedBy.GameReward);
                AppEventManager.Instance.SendGiftBoxUnlockedAppEvent(rewards[i]);
            }
        }
    }

    public void SetData(int presentCount)
    {
        openPresentCount = presentCount;
        // Resetting the tap count lets the popup be reused for another box after an earlier one
        // was opened.
        remainTapCount = 1;

        presentBoxColse.SetActive(true);

        presentBoxOpen.SetActive(false);
        presentBoxDesc.gameObject.SetActive(true);
        claimButton.gameObject.SetActive(false);
    }
    
    public override void OnPopupClose()
    {
        base.OnPopupClose(); 
    }

    /// <summary>
    /// Weighted pick over cumulative percentages, with a roll from 0 to 99. With weights 60, 30 and
    /// 10, a roll of 75 skips the first entry (sum 60) and picks the second (sum 90). The table's
    /// enumeration order decides which entry owns which range, and a roll past the total of all
    /// percentages returns null.
    /// </summary>
    RewardInfo GetPresentBoxReward()
    {
        int sum = 0;

        int random = UnityEngine.Random.Range(0, 100);

        foreach(PresentBoxRewardSheetData sheetData in GameDataManager.Instance.presentBoxRewards.Values)
        {
            sum += sheetData.Percentage;

            if(random < sum)
            {
                return GetRewardInfo(sheetData);
            }
        }

        return null;
    }

    RewardInfo GetRewardInfo(PresentBoxRewardSheetData rewardSheetData)
    {
        // The jewel row is the fallback for rewards that cannot be given as rolled.
        PresentBoxRewardSheetData basicReward = GameDataManager.Instance.presentBoxRewards[RewardType.Jewel];

        switch (rewardSheetData.REWARDTYPE)
        {
            case RewardType.Jewel:
            return new RewardInfo(rewardSheetData.REWARDTYPE, GetRewardAmount(rewardSheetData));
            
            case RewardType.TilePiece:
            int tileNum = GetRewardExtraID(rewardSheetData);

            // A negative tile number from GetRandomTilePiece turns the prize into a jewel reward
            // using the jewel row's amounts.
            if(tileNum >= 0)
            {
                return new RewardInfo(rewardSheetData.REWARDTYPE, GetRewardAmount(rewardSheetData), tileNum);
            }

            return new RewardInfo(basicReward.REWARDTYPE, GetRewardAmount(basicReward));

            // Tile custom items are always converted into a jewel reward.
            case RewardType.TileCustomItem:
            return new RewardInfo(basicReward.REWARDTYPE, GetRewardAmount(basicReward));
            
            default:
            return null;
        }
    }

    int GetRewardExtraID(PresentBoxRewardSheetData rewardSheetData)
    {
        switch (rewardSheetData.REWARDTYPE)
        {
            case RewardType.TilePiece:
                return PlayerDataManager.Instance.GetRandomTilePiece();
            
            default:
                return -1;
        }
    }

    int GetRewardAmount(PresentBoxRewardSheetData rewardSheetData)
    {
        int[] rewardArray = null;

        // The amount list is picked by the current song's difficulty; any other difficulty leaves
        // it null and yields 0.
        switch(GameManager.currentSong.difficulty)
        {
            case Difficulty.Easy:
            rewardArray = rewardSheetData.Easy;
            break;
            
            case Difficulty.Normal:
            rewardArray = rewardSheetData.Normal;
            break;
            
            case Difficulty.Hard:
            rewardArray = rewardSheetData.Hard;
            break;
        }

        if(rewardArray == null || rewardArray.Length == 0)
        {
            return 0;
        }
        
        // The upper bound is exclusive for integers, so each entry of the list is equally likely.
        int randIndex = UnityEngine.Random.Range(0, rewardArray.Length);

        return rewardArray[randIndex];
    }
}
