/*
 * Describes one tile skin: unlock type, price and tag come from the constructor's arguments, and
 * the English name and sprites are looked up by id. The constructor reads
 * GameDataManager.tileDataLink.tileImageData[id], so id must index that table. Tiles read
 * spriteNormal, spriteLong and colorShadow through GetSelectedTile.
 */
using UnityEngine;
public class TileData
{
    public int id;
    public string nameEn;
    public UnlockType unlock;
    public int price;
    public TagType tag;
    public Sprite spriteNormal;
    public Sprite spriteLong;
    public Color colorShadow;
    public TileData(int id, UnlockType unlock, int price, TagType tag)
    {
        this.id = id;
        nameEn = LocalizingStringManager.Instance.GetTileEnglishName(id);
        this.unlock = unlock;
        this.price = price;
        this.tag = tag;
        spriteNormal = GameDataManager.Instance.tileDataLink.tileImageData[id].spriteTileNormal;
        spriteLong = GameDataManager.Instance.tileDataLink.tileImageData[id].spriteTileLong;
        colorShadow = GameDataManager.Instance.tileDataLink.tileImageData[id].colorShadow;
    }

    public string GetTileName()
    {
        // Looked up on each call, unlike nameEn, which is fixed at construction.
        return LocalizingStringManager.Instance.GetTileName(id);
    }
}
