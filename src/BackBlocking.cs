/*
 * Singleton dimming image behind popups: it takes each popup's back-block colour and forwards
 * clicks on it to PopupManager.CloseByBackBlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackBlocking : MonoSingleton<BackBlocking>
{
    Image image;

    public override void Awake()
    {
        base.Awake();
        image = GetComponent<Image>();
    }

    public void SetBackBlock(Popup popup)
    {
        image.color = popup.colorBackBlock;
    }

    public void OnClickBackBlock()
    {
        PopupManager.Instance.CloseByBackBlock();
    }
}
