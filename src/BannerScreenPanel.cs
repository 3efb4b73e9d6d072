/*
 * Raises this panel's bottom edge at Awake by the banner height AdMobManager reports.
 */
using UnityEngine;

public class BannerScreenPanel : MonoBehaviour
{
    private void Awake()
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.offsetMin = rect.offsetMin + new Vector2(0f, AdMobManager.Instance.CalculateBannerHeight());
    }
}
