/*
 * Gift tile that can be tapped whenever a game is playing. A tap adds one to
 * GameManager.getPresentBoxCount, sends an app event and hides the tile. It reports itself as
 * ignorable and as no same-row game over, and a miss only marks it cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class TilePresentBox : Tile
{
    [SerializeField] CanvasGroup canvas;
    public override void Init()
    {
        base.Init();
        canvas.alpha = 1;
    }

    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        // Unlike the note tiles, it does not need to be the current tile.
        if (isClearTile || !GameManager.Instance.isPlaying)
            return;
        isClearTile = true;
        GameManager.Instance.getPresentBoxCount++;
        AppEventManager.Instance.SendGiftBoxEarnedAppEvent();
        canvas.alpha = 0;
    }

    public override void MissTile()
    {
        isClearTile = true;
    }

    public override bool IsIgnorableTile()
    {
        return true;
    }

    public override bool IsSameRowTouchGameOver()
    {
        return false;
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        // Height follows the sprite's aspect ratio; a 100 x 150 sprite at tileWidth 200 gives 200
        // x 300. tileHeight and tileLength are not used.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tileWidth, tileWidth * (tileImage.sprite.rect.height / tileImage.sprite.rect.width));
    }
}
