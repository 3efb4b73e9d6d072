/*
 * One-row tap tile that shows the selected skin's normal sprite and has a touch area reaching past
 * its edges.
 */
using UnityEngine;
using UnityEngine.UI;

// 타일 보통 타입(1칸)
public class TileNormal : Tile
{
    [SerializeField] RectTransform touchSpace;
    public override void SetImage()
    {
        tileImage.sprite = PlayerDataManager.Instance.GetSelectedTile().spriteNormal;
    }

    public override void SetTileSize(float tileWidth, float tileHeight, float tileLength)
    {
        base.SetTileSize(tileWidth, tileHeight, tileLength);
        // touchSpace reaches 0.3 tile heights below and above the tile; a tileHeight of 200 adds
        // 60 on each side.
        touchSpace.offsetMin = new Vector2(0, -tileHeight * 0.3f);
        touchSpace.offsetMax = new Vector2(0, tileHeight * 0.3f);
    }
}
