/*
 * Start tile that shows a game mode and starts it. SetStartData must run before a press, because
 * it stores the mode later passed to GameStart and sets the label, the sprites and the extra speed
 * text. A press on the current tile while no game is playing dims the image, starts the game and
 * then hands this tile to DeleteOtherSameTypeTile_SameRow.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TileStart : Tile
{
    GameMode mode;
    [SerializeField] Text difficultyText;
    [SerializeField] Text moreFasterText;
    [SerializeField] Image speedIcon;
    [SerializeField] Sprite[] difficultySprite;
    [SerializeField] Sprite[] speedIconSprite;

    public void SetStartData(GameMode mode)
    {
        this.mode = mode;
        // The key is built from the enum name, for example Game_Mode_Star for ModeType.Star.
        LocalizingStringManager.Instance.SetLangValue(difficultyText, string.Format("Game_Mode_{0}", mode.type));
        // Both sprite arrays are indexed by the enum value, so each needs an entry for every mode
        // in use.
        tileImage.sprite = difficultySprite[(int)mode.type];
        speedIcon.sprite = speedIconSprite[(int)mode.type];
        speedIcon.SetNativeSize();
        // The extra speed text shows for every mode except the slow Star mode.
        if(mode.type == ModeType.Star)
            moreFasterText.gameObject.SetActive(false);
        else
            moreFasterText.gameObject.SetActive(true);
    }

    public override void MissTile()
    {
        
    }
    public override void OnPointerDown(PointerEventData pointerEventData)
    {
        if (isClearTile || GameManager.Instance.isPlaying || !GameBoardManager.Instance.IsCurrentTile(this))
            return;

        isClearTile = true;
        // Fades through the image colour rather than a CanvasGroup, so the texts keep their own
        // alpha.
        tileImage.color = new Color(1, 1, 1, 0.3f);
        GameManager.Instance.GameStart(mode);
        GameBoardManager.Instance.DeleteOtherSameTypeTile_SameRow(this);
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        RectTransform boardRect = transform.GetComponent<RectTransform>();
        float originTextWidth = tileImage.transform.GetComponent<RectTransform>().rect.width;
        boardRect.sizeDelta = new Vector2(tileWidth * 2, tileHeight * tileLength);
        // The tile spans two columns, so scale compares one column width with half the image
        // width; an image 200 wide and tileWidth 150 give 1.5.
        float scale = tileWidth / (originTextWidth * 0.5f);
        Text[] texts = GetComponentsInChildren<Text>();
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].fontSize = (int)(texts[i].fontSize * scale);
        }
    }
}
