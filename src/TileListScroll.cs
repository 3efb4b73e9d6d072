/*
 * Fills a dynamic scroll with every tile skin from GameDataManager, passing an extra prefab along
 * with the tile buttons. The list is read in Start, so RefreshList needs Start to have run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TileListScroll : DynamicScroll<TileData>
{    
    [Header("TileListScroll")]
    [SerializeField] private TileSelectButton tileButtonPrefab;
    [SerializeField] private RectTransform willUpdateTileButtonPrefab;

    private List<TileData> tileDataList;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        tileDataList = GameDataManager.Instance.tiles.Values.ToList();

        RefreshList();
    }

    public void RefreshList()
    {
        SetScroll(tileDataList, tileButtonPrefab, willUpdateTileButtonPrefab);
    }
}
