/*
 * Two-column tap tile. A valid press plays its notes if it has any, adds one point, dims the tile
 * and may raise the tier, and on game over the tile blinks. It sizes and positions itself without
 * the base class, and it takes its sprite and shadow colour from the selected tile skin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

// 타일 보통 타입(1칸)
public class TileNormalBig : Tile
{
    [SerializeField] CanvasGroup canvas;
    [SerializeField] Image imageShadow;
    [SerializeField] RectTransform touchSpace;
    public override void Init()
    {
        base.Init();
        canvas.alpha = 1;
    }
    public override void SetImage()
    {
        TileData tileData = PlayerDataManager.Instance.GetSelectedTile();
        tileImage.sprite = tileData.spriteNormal;
        imageShadow.color = tileData.colorShadow;
    }

    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        // Ignored once cleared, while no game is playing, or when this is not the current tile.
        if (isClearTile || !GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
            return;

        // A tile with no notes still scores; it simply plays nothing.
        if (noteList != null)
            SongPlayManager.Instance.PlayChord_InGame(noteList);

        canvas.alpha = 0.3f;
        isClearTile = true;
        GameManager.Instance.AddScore(1);
        // The tier rises only when isNotClearedTileInSameRow returns false for this tile.
        if (!GameBoardManager.Instance.isNotClearedTileInSameRow(this))
            GameManager.Instance.UpgradeTier(row);
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        RectTransform boardRect = transform.GetComponent<RectTransform>();
        // The rect is two tile widths by tileLength rows, and the image gets the same width with
        // twice the height; a 200 x 200 rect gives a 200 x 400 image.
        boardRect.sizeDelta = new Vector2(tileWidth * 2, tileHeight * tileLength);
        tileImage.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(boardRect.sizeDelta.x, boardRect.sizeDelta.y * 2);
        touchSpace.offsetMin = new Vector2(0, -tileHeight * 0.3f);
        touchSpace.offsetMax = new Vector2(0, tileHeight * 0.3f);
    }

    public override void SetTilePosition(float tileWidth, float tileHeight, int col, int row)
    {
        // Places the tile col widths and row heights from the parent origin; col 1 and row 3 with
        // 100 x 200 cells give (100, 600).
        transform.localPosition = new Vector2(tileWidth * col, tileHeight * row);
    }

    /// <summary>
    /// Four 0.2 s off/on blinks, 1.6 s in all, ending visible.
    /// </summary>
    public override IEnumerator GameOverTileAnimation()
    {
        int twincleCount = 0;
        while (twincleCount < 4)
        {
            yield return new WaitForSeconds(0.2f);
            canvas.alpha = 0;
            yield return new WaitForSeconds(0.2f);
            canvas.alpha = 1;
            twincleCount++;
        }
    }
}
