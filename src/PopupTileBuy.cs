/*
 * Confirms buying the tile skin set by SetData, which must be called before Buy. With enough
 * jewels, it spends the price, adds the tile to the collection and selects it. Otherwise it sends
 * the player to the reward ad popup to earn jewels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PopupTileBuy : Popup
{
    TileData tileData;

    [Header("PopupTileBuy")]
    [SerializeField]
    Image imageTile;
    [SerializeField]
    Text textPrice;

    public void SetData(TileData tileData)
    {
        this.tileData = tileData;
        imageTile.sprite = tileData.spriteNormal;
        textPrice.text = tileData.price.ToString();
    }

    public override void OnPopupShow()
    {
        base.OnPopupShow();
    }
    
    public override void SetCurrencyLayer()
    {
        UIManager.Instance.SetJewelCurrencyLayer(true);
    }

    public void Buy()
    {
        // A balance exactly equal to the price is enough; the popup closes before the jewels are
        // spent and the tile is granted.
        if(tileData.price <= PlayerDataManager.Instance.GetOwnJewel())
        {
            OnPopupClose();
            PlayerDataManager.Instance.UseJewel(tileData.price, ConsumedBy.Tile);
            PlayerDataManager.Instance.GainTileCollect(tileData.id, tileData.price);
            PlayerDataManager.Instance.SelectTile(tileData.id);
        }
        else
        {
            PopupManager.Instance.Open(PopupType.PopupRewardAd);
        }
    }
}
