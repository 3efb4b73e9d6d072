/*
 * Opens popups from their prefabs (Prefabs/Popups/<PopupType>) as a stack, the back block just under the top one,
 * closes the top one, and closes it on a back-block click or the back key where the popup allows.
 * A popup whose prefab does not allow overlapping is not opened again while one of its type is
 * open: the open one is handed back. The back key with no popup in the lobby asks to quit the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoSingleton<PopupManager>
{
    private List<Popup> popups = new List<Popup>();

    public Popup Open(PopupType type, Action closeEvent = null)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/Popups/" + type.ToString());
        Popup opened = this.popups.Find(p => p.type == type);
        if (opened != null && !prefab.GetComponent<Popup>().canOverlapPopup)
        {
            return opened;
        }

        Popup popup = Instantiate(prefab, this.transform).GetComponent<Popup>();
        popup.type = type;
        popup.closeEvent = closeEvent;
        this.popups.Add(popup);

        SetBackBlock();
        popup.PlayOpenAnimation();
        popup.OnPopupShow();
        return popup;
    }

    public void Close()
    {
        Popup popup = GetCurrentPopup();
        if (popup == null)
        {
            return;
        }
        this.popups.Remove(popup);
        Destroy(popup.gameObject);
        SetBackBlock();
    }

    public void CloseByBackBlock()
    {
        Popup popup = GetCurrentPopup();
        if (popup != null && popup.useBackBlockClose)
        {
            popup.OnPopupClose();
        }
    }

    public Popup GetCurrentPopup()
    {
        return this.popups.Count > 0 ? this.popups[this.popups.Count - 1] : null;
    }

    // The back block starts active, so that it registers itself, and is hidden until a popup opens.
    void Start()
    {
        SetBackBlock();
    }

    private void SetBackBlock()
    {
        Popup popup = GetCurrentPopup();
        BackBlocking backBlocking = BackBlocking.Instance;
        backBlocking.gameObject.SetActive(popup != null);
        if (popup != null)
        {
            backBlocking.SetBackBlock(popup);
            // Just below the current popup: over the popups under it, so only the current one is reached.
            int index = popup.transform.GetSiblingIndex();
            Transform block = backBlocking.transform;
            block.SetSiblingIndex(block.GetSiblingIndex() < index ? index - 1 : index);
        }
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }

        Popup popup = GetCurrentPopup();
        if (popup != null)
        {
            if (popup.canBackButtonClose)
            {
                popup.OnPopupClose();
            }
        }
        else if (SceneControlManager.Instance.currentSceneType == SceneType.Lobby)
        {
            (Open(PopupType.PopupCommon) as PopupCommon).SetData(QuestionMessageType.Quit_Game, Application.Quit);
        }
    }
}
