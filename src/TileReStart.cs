/*
 * Restart tile used once a game has stopped. While no game is playing, a press on the current tile
 * dims the tile and calls GameManager.GameReStart. Its sprite follows the current mode's
 * difficulty, and a miss does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TileReStart : Tile
{
    [SerializeField] CanvasGroup canvas;
    [SerializeField] Sprite[] difficultySprite;
    public override void Init()
    {
        base.Init();
        canvas.alpha = 1;
        // Indexed by the ModeType value, so difficultySprite needs an entry for every mode
        // in use.
        tileImage.sprite = difficultySprite[(int)GameManager.Instance.currentMode.type];
    }

    public override void MissTile()
    {

    }

    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        // Accepted only while no game is playing, the reverse of the note tiles.
        if (isClearTile || GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
            return;

        isClearTile = true;
        canvas.alpha = 0.3f;
        GameManager.Instance.GameReStart();
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        RectTransform boardRect = transform.GetComponent<RectTransform>();
        float originTextWidth = tileImage.transform.GetComponent<RectTransform>().rect.width;
        boardRect.sizeDelta = new Vector2(tileWidth, tileHeight * tileLength);
        // Scale is tileWidth over the image width: 150 over 100 gives 1.5, so a text of size 40
        // becomes 60, truncated to int.
        float scale = tileWidth / originTextWidth;
        Text[] texts = GetComponentsInChildren<Text>();
        for(int i =0; i < texts.Length; i ++)
        {
            texts[i].fontSize = (int)(texts[i].fontSize * scale);
        }
    }
}
