/*
 * Holds the player's saved progress in anti-cheat obscured fields that Unity serialises, and
 * exposes them as plain ints, bools and DateTimes. On each read, the two list properties first
 * grow their backing lists to match the song and tile counts of GameDataManager, so reading them
 * needs that manager to be ready. Setting Jewel also sends the new value to the on-screen currency
 * text.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class UserData
{
    [SerializeField]
    ObscuredInt jewel;
    [SerializeField]
    ObscuredInt selectedTileNum;
    [SerializeField]
    List<ObscuredInt> colletedTileItem = new List<ObscuredInt>();
    [SerializeField]
    List<SongUserData> songUserData = new List<SongUserData>();

    [SerializeField]
    ObscuredInt dailyAdCount;
    [SerializeField]
    ObscuredInt totalRewardAdCount;
    [SerializeField]
    ObscuredInt payCount;
    [SerializeField]
    ObscuredBool isAlreadyReview;
    [SerializeField]
    ObscuredString lastConnectTime;
    [SerializeField]
    ObscuredString intstallTime;
    public int TotalRewardAdCount { get => totalRewardAdCount; set => totalRewardAdCount = value; }
    public int PayCount { get => payCount; set => payCount = value; }
    public int DailyAdCount { get => dailyAdCount; set => dailyAdCount = value; }
    /// <summary>
    /// Dates are stored as strings made by DateTime.ToString. If the string is empty or won't
    /// parse, TryParse leaves the result at DateTime.MinValue.
    /// </summary>
    public DateTime IntstallTime { get { DateTime result; DateTime.TryParse(intstallTime, out result); return result; } set => intstallTime = value.ToString(); }
    public DateTime LastConnectTime { get { DateTime result; DateTime.TryParse(lastConnectTime, out result); return result; } set => lastConnectTime = value.ToString(); }
    public List<SongUserData> SongUserData
    {
        get
        {
            // Pads the list with default entries up to the song count, so 3 saved entries and 5
            // songs adds 2. The list is never shrunk.
            for(int i=songUserData.Count; i<GameDataManager.Instance.songs.Count; i++)
            {
                songUserData.Add(new SongUserData());
            }
            return songUserData;
        }
    }

    public bool IsAlreadyReview { get => isAlreadyReview; set => isAlreadyReview = value; }
    public List<ObscuredInt> ColletedTileItem 
    { 
        get 
        {
            // Pads the list the same way, adding a zero for each tile that has no stored entry
            // yet.
            for (int i = colletedTileItem.Count; i < GameDataManager.Instance.tiles.Count; i++)
            {
                colletedTileItem.Add(0);
            }
            return colletedTileItem;
        } 
    }
    
    public int Jewel
    {
        get
        {
            return jewel;
        }
        set
        {
            // The display is updated before the value is stored, so the text shows the value being
            // set.
            JewelCurrencyText.Instance.SetJewelText(value);
            jewel = value;
        }
    }

    public int SelectedTileNum
    {
        get
        {
            return selectedTileNum;
        }
        set
        {
            selectedTileNum = value;
        }
    }

}

[System.Serializable]
public class SongUserData
{
    public ObscuredBool isFavorite;
    public ObscuredInt collectCount;
    public ObscuredBool isClear;
    public ObscuredInt bestTier;
    public ObscuredInt bestScore;
    public ObscuredInt playCount;
}
