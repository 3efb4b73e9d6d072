/*
 * Draws a tile icon from TileData, setting the tile sprite and tinting the shadow image with the
 * tile's shadow colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileIcon : MonoBehaviour
{
    [SerializeField]
    private Image imageTile;

    [SerializeField]
    private Image imageShadow;

    public void SetIcon(TileData tileData)
    {
        imageTile.sprite = tileData.spriteNormal;
        imageShadow.color = tileData.colorShadow;
    }

}
