/*
 * Lights tier stars: tiers come in steps of oneStepTierSize stars, and each step has its own on
 * and off sprites. The tier is clamped to the maximum and made zero-based; integer division picks
 * the step's sprite set, and the remainder sets how many stars are lit.
 */
using UnityEngine;
using UnityEngine.UI;

public class TierUI : MonoBehaviour
{
    [SerializeField]
    private Image[] tierImages;

    public void ShowTier(int tier, bool showOffImage)
    {
        tier = Mathf.Min(tier, TierInfo.GetMaxTier());

        // Zero-based from here; tier 0 becomes -1, whose step index is 0 and remainder -1, so no
        // star is lit.
        tier--;

        // For example, with a step size of 3, tier 5 becomes 4, giving step index 1 and lighting
        // slots 0 and 1.
        int tierImageIndex = tier / TierInfo.oneStepTierSize;

        // A step beyond the available image sets leaves the stars unchanged.
        if(tierImageIndex >= TierInfo.GetTierImageCount())
        {
            return;
        }

        for(int i = 0; i < TierInfo.oneStepTierSize; i++)
        {
            if(i > tier % TierInfo.oneStepTierSize)
            {
                // Unlit stars either show the off sprite or are hidden; the off branch does not
                // reactivate a star hidden by an earlier call.
                if(showOffImage)
                {
                    tierImages[i].sprite = TierInfo.GetTierImageOff(tierImageIndex);
                }
                else
                {
                    tierImages[i].gameObject.SetActive(false);
                }
            }
            else
            {
                tierImages[i].gameObject.SetActive(true);
                tierImages[i].sprite = TierInfo.GetTierImageOn(tierImageIndex);
            }
        }

    }
}
