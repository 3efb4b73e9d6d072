/*
 * Drives the tile picking screen: on show it displays the selected tile's name and refreshes the
 * tile list. A tile name can also be previewed briefly: ShowTileNameAwhile shows a name for one
 * second, then fades it out and restores the selected tile's name. ShowTileName cancels any
 * pending preview. Both methods share textShowCoroutine so only one preview runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PopupTileSelect : Popup
{
    [Header("PopupTileSelect")]
    [SerializeField]
    Text textTileName;

    [SerializeField]
    TileListScroll tileScroll;

    IEnumerator textShowCoroutine;

    public override void OnPopupShow()
    {
        base.OnPopupShow();

        ShowTileName(PlayerDataManager.Instance.GetSelectedTile());
        RefreshList();
    }

    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }

    public void ShowTileName(TileData tileData)
    {
        if(textShowCoroutine != null)
        {
            StopCoroutine(textShowCoroutine);
        }

        textTileName.text = tileData.GetTileName();
        textTileName.color = new Color(textTileName.color.r, textTileName.color.g, textTileName.color.b, 1);
    }

    public void ShowTileNameAwhile(TileData tileData)
    {
        if(textShowCoroutine != null)
        {
            StopCoroutine(textShowCoroutine);
        }

        textShowCoroutine = ShowTileNameAwhileCoroutine(tileData);
        StartCoroutine(textShowCoroutine);
    }

    public void RefreshList()
    {
        tileScroll.RefreshAllItem();
    }

    IEnumerator ShowTileNameAwhileCoroutine(TileData tileData)
    {
        textTileName.text = tileData.GetTileName();

        // Alpha is forced back to 1 first, so a preview that starts after an interrupted fade
        // still begins fully visible and restores an opaque colour.
        textTileName.color = new Color(textTileName.color.r, textTileName.color.g, textTileName.color.b, 1);

        Color originColor = textTileName.color;
        Color goalColor = new Color(originColor.r, originColor.g, originColor.b, 0f);

        yield return new WaitForSeconds(1f);

        while(textTileName.color.a > 0.05f)
        {
            // Each frame moves 2×deltaTime of the remaining gap toward transparent, an exponential
            // fade; at 60 fps about 88 frames (about 1.5 s) bring alpha from 1 to 0.05.
            textTileName.color = Color.Lerp(textTileName.color, goalColor, Time.deltaTime * 2f);
            yield return null;
        }

        // After the fade the selected tile's name is shown again, not the previewed one.
        textTileName.text = PlayerDataManager.Instance.GetSelectedTile().GetTileName();
        textTileName.color = originColor;
    }
}
