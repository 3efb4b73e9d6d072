/*
 * Editor asset listing, for each tile, its normal and long sprites and its shadow colour;
 * CreateAssetMenu adds a menu entry to create it.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "TileDataLink", menuName = "CreateTileDataLink")]
public class TileDataLink : ScriptableObject
{
    public TileImageData[] tileImageData;
}

[Serializable]
public class TileImageData
{
    public Sprite spriteTileNormal;
    public Sprite spriteTileLong;
    public Color colorShadow;
}
