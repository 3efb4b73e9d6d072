/*
 * Shared interface state: the canvas reference size, the screen orientation and its change event,
 * the interface sprites, and the jewel balance layer shown over scenes and popups.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIManager : MonoSingleton<UIManager>
{
    public Vector2 referenceResolution = new Vector2(1080, 1920);
    public UISpriteLink UISpriteLink;
    public event Action<ScreenOrientation> eventOrientation;

    private ScreenOrientation orientation = ScreenOrientation.Portrait;
    private Coroutine jewelAwhileCoroutine;

    public ScreenOrientation CurrentOrientationLandscapeOrPortrait
    {
        get { return Screen.width > Screen.height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
    }

    void Update()
    {
        if (this.orientation != this.CurrentOrientationLandscapeOrPortrait)
        {
            this.orientation = this.CurrentOrientationLandscapeOrPortrait;
            if (this.eventOrientation != null)
            {
                this.eventOrientation(this.orientation);
            }
        }
    }

    // Screen pixels per canvas unit: DynamicCanvasScaler matches width on tall screens and height
    // on wide ones, so the smaller ratio applies.
    public float GetCanvasScale()
    {
        return Math.Min(Screen.width / this.referenceResolution.x, Screen.height / this.referenceResolution.y);
    }

    // Screens taller than 2:1 have a notch or rounded corners to keep clear of.
    public bool IsNotchScreen()
    {
        return (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height) > 2f;
    }

    public void SetJewelCurrencyLayer(bool show)
    {
        JewelCurrencyText.Instance.gameObject.SetActive(show);
    }

    public void HideJewelCurrencyLayer()
    {
        if (this.jewelAwhileCoroutine != null)
        {
            StopCoroutine(this.jewelAwhileCoroutine);
        }
        SetJewelCurrencyLayer(false);
    }

    // Sets the layer to show for the given seconds, then back.
    public void SetJewelCurrencyAwhile(float seconds, bool show)
    {
        if (this.jewelAwhileCoroutine != null)
        {
            StopCoroutine(this.jewelAwhileCoroutine);
        }
        this.jewelAwhileCoroutine = StartCoroutine(JewelCurrencyAwhile(seconds, show));
    }

    private IEnumerator JewelCurrencyAwhile(float seconds, bool show)
    {
        SetJewelCurrencyLayer(show);
        yield return new WaitForSeconds(seconds);
        SetJewelCurrencyLayer(!show);
    }

    public bool CanShowReviewPopup()
    {
        return !PlayerDataManager.Instance.IsAlreadyReview();
    }

    // Where the jewel balance sits on screen, 0..1 on each axis, for effects flying to it.
    public Vector2 GetJewelViewportPos()
    {
        RectTransform jewel = JewelCurrencyText.Instance.transform;
        return new Vector2(0.5f + jewel.position.x / this.referenceResolution.x, 0.5f + jewel.position.y / this.referenceResolution.y);
    }
}
