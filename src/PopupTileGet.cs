/*
 * Announces a newly unlocked tile by playing the unlock sound and showing that tile's sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PopupTileGet : Popup
{
    [Header("PopupTileGet")]
    [SerializeField]
    Image imageTile;
    
    public void SetData(TileData tileData)
    {
        SoundManager.Instance.PlaySFX("mcpt_result_popup_unlock_tiles");
        imageTile.sprite = tileData.spriteNormal;
    }
}
