/*
 * Tier rules: a run climbs up to six tiers, shown three at a time, first with the star images and
 * then with the crown images of UISpriteLink.
 */
using UnityEngine;

public static class TierInfo
{
    public const int oneStepTierSize = 3;
    // Image sets: the stars, then the crowns.
    private const int tierImageCount = 2;

    public static int GetMaxTier()
    {
        return oneStepTierSize * tierImageCount;
    }

    public static int GetTierImageCount()
    {
        return tierImageCount;
    }

    public static Sprite GetTierImageOff(int index)
    {
        return UIManager.Instance.UISpriteLink.tierImageOff[index];
    }

    public static Sprite GetTierImageOn(int index)
    {
        return UIManager.Instance.UISpriteLink.tierImageOn[index];
    }
}
