/*
 * Base popup holding the settings PopupManager and BackBlocking read, an optional scale-in open
 * tween, and close handling that notifies PopupManager before running closeEvent.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Popup : MonoBehaviour
{
    [HideInInspector]
    public PopupType type;
    [HideInInspector]
    public Action closeEvent;

    [Header("BackBlock")]
    public bool useBackBlockClose = true;
    public bool isBlurBackBlock = true;
    public Color colorBackBlock = new Color(0f, 0f, 0f, 0.78431f);
    public bool canBackButtonClose = true;

    [Header("Tween")]
    public bool isTweening = false;

    [Header("Extra")]
    public bool canOverlapPopup = false;

    public virtual void PlayOpenAnimation()
    {
        if (this.isTweening)
        {
            // From() tweens from zero scale up to the current scale, over 0.2 s after a 0.1 s
            // delay, overshooting slightly.
            this.transform.DOScale(Vector3.zero, 0.2f).From().SetEase(Ease.OutBack).SetDelay(0.1f);
        }
    }

    public virtual void OnPopupShow()
    {
        SetCurrencyLayer();
    }

    public virtual void SetCurrencyLayer()
    {
    }

    public virtual void OnPopupClose()
    {
        PopupManager.Instance.Close();

        if (this.closeEvent != null)
        {
            this.closeEvent();
        }
    }
}
