/*
 * Keeps the player's saved progress in one UserData object, stored as JSON under "UserData" in
 * ObscuredPrefs. It covers jewels, per-song and per-tile unlock counts, best scores and tiers,
 * favourites, play counts and the daily ad limit. Awake loads the data and runs Init, which resets
 * the daily ad count on a new day and detects a first launch.
 * Changes stay in memory until SaveData writes them back. Songs and tiles unlock by one rule: the
 * item is free, or its collected count has reached its price in GameDataManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerDataManager : MonoSingleton<PlayerDataManager>
{
    private UserData userData;

    /// <summary>
    /// Set only by Init on a first launch and read through GetIsFirstPlay.
    /// </summary>
    private bool isFirstPlay;   //게임을 실행 뒤 최근 플레이리스트 출력 여부

    /// <summary>
    /// Counts AddSongPlayCount calls since launch; it is not saved.
    /// </summary>
    private int sessionPlayCount = 0;

    public override void Awake()
    {
        base.Awake();
        LoadData();
    }

    public void LoadData()
    {
        string jsonData = ObscuredPrefs.GetString("UserData");
        userData = JsonUtility.FromJson<UserData>(jsonData);
        // When the stored text does not parse into an object, a new UserData is used, and Init
        // then treats the run as a first launch.
        if (userData == null)
        {
            userData = new UserData();
        }

        Init();
        JewelCurrencyText.Instance.SetJewelText(userData.Jewel);
    }

    public void SaveData()
    {
        string jsonData = JsonUtility.ToJson(userData);
        ObscuredPrefs.SetString("UserData", jsonData);
    }

    public void ViewDailyRewardAd()
    {
        userData.DailyAdCount++;
    }

    public void AddTotalRewardAdCount()
    {
        userData.TotalRewardAdCount++;
    }

    public int GetTotalRewardAdCount()
    {
        return userData.TotalRewardAdCount;
    }

    public bool CanViewPopupRewardAd()
    {
        // At most 10 ad views per day; Init zeroes DailyAdCount when IsNewDay holds.
        if (userData.DailyAdCount >= 10)
            return false;

        return true;
    }

    public void Init()
    {
        DateTime now = DateTime.Now;
        // IsNewDay compares now with the previous connect time; the title stamps the new one after
        // the launch events.
        if (IsNewDay())
            userData.DailyAdCount = 0;

        // An install time 2000 or more years before now is treated as never set, as a default
        // DateTime (year 1) would be. The starting 100 jewels are granted only if the balance is
        // still zero.
        if (now.Year - userData.IntstallTime.Year >= 2000)         //처음 실행
        {
            userData.IntstallTime = now;
            isFirstPlay = true;

            if (userData.Jewel == 0)
                userData.Jewel = 100;
        }
    }

    public void SetLastConnectTime()
    {
        DateTime currentDateTime = DateTime.Now;
        if ((currentDateTime - userData.LastConnectTime).TotalSeconds >= 0)
        {
            userData.LastConnectTime = currentDateTime;
        }
        
    }

    public bool IsSameTime(DateTime time1, DateTime time2)
    {
        if (time1 == time2)
            return true;

        return false;
    }

    public bool IsNewSession()
    {
        DateTime now = DateTime.Now;
        // For a non-negative gap, zero days and zero hours with 30 or more minutes means at least
        // 30 minutes have passed, so this is true for any gap of 30 minutes or more.
        if (now.Subtract(userData.LastConnectTime).Days > 0 || now.Subtract(userData.LastConnectTime).Hours > 0 ||
            now.Subtract(userData.LastConnectTime).Minutes >= 30)
        {
            return true;
        }
        return false;
    }

    public bool IsNewDay()
    {
        DateTime now = DateTime.Now;

        // A later year, or a later day in the same year, counts as new. For example, a last
        // connect on day 365 and now day 1 of the next year gives true.
        if (now.Year > userData.LastConnectTime.Year)
            return true;
        else if (now.Year == userData.LastConnectTime.Year && now.DayOfYear > userData.LastConnectTime.DayOfYear)
            return true;

        return false;
    }

    public void GainSongCollect(int id, int value)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return;

        userData.SongUserData[id].collectCount += value;

        //20181017, 언락 효과음
        if (isUnlockedSong(id))
        {
            SoundManager.Instance.PlaySFX("mcpt_lobby_unlock");
            AppEventManager.Instance.SendSongUnlockedAppEvent(GameDataManager.Instance.songs[id], value);
        }
    }

    public int GetSongCollect(int id)
    {
        return userData.SongUserData[id].collectCount;
    }

    public bool IsBestScore(int songID, int score)
    {
        if (score > userData.SongUserData[songID].bestScore)
            return true;

        return false;
    }

    public int GetBestScore(int songID)
    {
        return userData.SongUserData[songID].bestScore;
    }

    public void SetBestScore(int songID, int score)
    {
        if (score > userData.SongUserData[songID].bestScore)
        {
            userData.SongUserData[songID].bestScore = score;
        }
    }

    public int GetSongTier(int id)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return 0;

        return userData.SongUserData[id].bestTier;
    }

    public void SetSongTier(int id, int tier)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return;

        if (tier > userData.SongUserData[id].bestTier)
            userData.SongUserData[id].bestTier = tier;
    }

    public void GainTileCollect(int id, int value)
    {
        if (id < 0 || id >= userData.ColletedTileItem.Count)
            return;

        userData.ColletedTileItem[id] += value;

        // Same rule for tiles: once the count reaches the price, each call flags the lobby notice,
        // sends the event and opens the tile popup.
        if (userData.ColletedTileItem[id] >= GameDataManager.Instance.tiles[id].price)
        {
            LobbyManager.showTileSelectNotice = true;
            // The lobby button is updated directly only while the lobby scene is loaded; otherwise
            // the static flag carries the notice.
            if(SceneControlManager.Instance.currentSceneType == SceneType.Lobby)
            {
                LobbyManager.Instance.SetSelectButtonNotice();
            }
            AppEventManager.Instance.SendTileUnlockedAppEvent(GameDataManager.Instance.tiles[id], value);
            PopupTileGet popupTileGet = PopupManager.Instance.Open(PopupType.PopupTileGet) as PopupTileGet;
            popupTileGet.SetData(GameDataManager.Instance.tiles[id]);
        }
    }

    public TileData GetSelectedTile()
    {
        return GameDataManager.Instance.tiles[userData.SelectedTileNum];
    }

    public int GetSelectedTileID()
    {
        return userData.SelectedTileNum;
    }

    public void SelectTile(int id)
    {
        userData.SelectedTileNum = id;
        LobbyManager.Instance.SetSelectedTileIcon();
    }

    public void GainJewel(int getJewel)
    {
        if (userData == null)
            return;

        // Neither this method nor UseJewel checks the resulting balance against any range.
        userData.Jewel += getJewel;
    }

    public void UseJewel(int useJewel, ConsumedBy consumedBy)
    {
        if (userData == null)
            return;

        userData.Jewel -= useJewel;
        AppEventManager.Instance.SendJewelConsumedAppEvent(useJewel, consumedBy);
    }

    public int GetOwnJewel()
    {
        return userData.Jewel;
    }

    public bool IsFavoriteSong(int songID)
    {
        if (songID < 0 || songID >= userData.SongUserData.Count)
            return false;

        return userData.SongUserData[songID].isFavorite;
    }

    public void AddFavoriteSong(int songID)
    {
        if (songID < 0 || songID >= userData.SongUserData.Count)
            return;

        userData.SongUserData[songID].isFavorite = true;
    }

    public void RemoveFavoriteSong(int songID)
    {
        if (songID < 0 || songID >= userData.SongUserData.Count)
            return;

        userData.SongUserData[songID].isFavorite = false;
    }

    public int GetTileCollect(int id)
    {
        return userData.ColletedTileItem[id];
    }

    public bool IsUnLockedTile(TileData tileData)
    {
        if (tileData == null) return false;

        // A free tile counts as unlocked without any collected pieces.
        if(tileData.unlock == UnlockType.Free || userData.ColletedTileItem[tileData.id] >= tileData.price)
        {
            return true;
        }

        return false;
    }

    public int GetRandomTilePiece()
    {
        TileData[] tiles = GameDataManager.Instance.tiles.Values.ToArray<TileData>();

        List<int> tileIDList = new List<int>();
        for(int i=0; i< GameDataManager.Instance.tiles.Count; i++)
        {
            // Candidates are puzzle-unlock tiles whose collected pieces are still below their
            // price; the array position i also serves as the tile ID.
            if(tiles[i].unlock == UnlockType.Puzzle && PlayerDataManager.Instance.GetTileCollect(i) < tiles[i].price)
                if(i != 3)
                {
                    tileIDList.Add(i);
                }
                else
                {
                    return i;
                }
        }

        if (tileIDList.Count > 0)
            return tileIDList[UnityEngine.Random.Range(0, tileIDList.Count)];

        return -1;
    }

    public void GetReward(RewardInfo rewardInfo, EarnedBy earnedBy)
    {
        if (rewardInfo == null)
            return;

        // Reward types not listed are ignored. Only the jewel case sends its earned event here,
        // because the tile and song paths send theirs inside their Gain methods.
        switch(rewardInfo.reward)
        {
            case RewardType.Jewel:
                GainJewel(rewardInfo.amount);
                AppEventManager.Instance.SendJewelEarnedAppEvent(rewardInfo.amount, earnedBy);
                break;
            case RewardType.TilePiece:
                GainTileCollect(rewardInfo.extraID, rewardInfo.amount);
                break;
            case RewardType.SongUnlockCount:
                GainSongCollect(rewardInfo.extraID, rewardInfo.amount);
                break;
        }
    }

    public bool isUnlockedSong(int songID)
    {
        if (GameDataManager.Instance.songs[songID].unlock == UnlockType.Free || userData.SongUserData[songID].collectCount >= GameDataManager.Instance.songs[songID].price)
        {
            return true;
        }

        return false;
    }

    public List<SongData> GetRecommendedSongList()
    {
        SongData[] songs = GameDataManager.Instance.songs.Values.ToArray<SongData>();
        List<SongData> recommendedSongList = new List<SongData>();

        // The list holds up to 20 songs, filled in three passes in priority order. First come
        // locked jewel songs the player can afford now, then locked ad songs, then free songs with
        // no best score. Each pass needs a different unlock type, so no song is added twice.
        int max_songs = 20;

        //잠금된 곡, Jewel로 언락이 가능한 곡
        for (int i = 0; i < songs.Length && recommendedSongList.Count < max_songs; i++)
        {
            if (songs[i].unlock == UnlockType.Jewel && !PlayerDataManager.Instance.isUnlockedSong(i) && songs[i].price <= PlayerDataManager.Instance.GetOwnJewel())
            {
                recommendedSongList.Add(songs[i]);
            }
        }

        //AD로 언락이 가능한 곡
        for (int i = 0; i < songs.Length && recommendedSongList.Count < max_songs; i++)
        {
            if (songs[i].unlock == UnlockType.AD && !PlayerDataManager.Instance.isUnlockedSong(i))
            {
                recommendedSongList.Add(songs[i]);
            }
        }

        //항상 언락되어있고 플레이하지 않은 곡
        for (int i = 0; i < songs.Length && recommendedSongList.Count < max_songs; i++)
        {
            if (songs[i].unlock == UnlockType.Free && PlayerDataManager.Instance.GetBestScore(i) == 0)
            {
                recommendedSongList.Add(songs[i]);
            }
        }

        return recommendedSongList;
    }

    public int GetUnlokedSongCount()
    {
        int count = 0;
        for(int i =0; i< userData.SongUserData.Count; i++)
        {
            // Same rule as isUnlockedSong, counted over every saved song entry.
            if (GameDataManager.Instance.songs[i].unlock == UnlockType.Free ||
                userData.SongUserData[i].collectCount >= GameDataManager.Instance.songs[i].price)
                count++;
        }
        return count;
    }

    public int GetUnlokedTileCount()
    {
        int count = 0;
        for (int i = 0; i < userData.ColletedTileItem.Count; i++)
        {
            if (GameDataManager.Instance.tiles[i].unlock == UnlockType.Free ||
                userData.ColletedTileItem[i] >= GameDataManager.Instance.tiles[i].price)
                count++;
        }
        return count;
    }

    public bool isClearedSong(int id)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return false;
        // Cleared here means a best tier of 3 or higher, separate from the isClear flag that
        // SetSongClear sets and GetClearSongCount counts.
        if (userData.SongUserData[id].bestTier >= TierInfo.oneStepTierSize)
            return true;

        return false;
    }

    public void SetReview()
    {
        userData.IsAlreadyReview = true;
    }

    public bool IsAlreadyReview()
    {
        return userData.IsAlreadyReview;
    }

    public int GetPayCount()
    {
        return userData.PayCount;
    }

    public int GetTotalPlayCount()
    {
        int value = 0;

        for(int i=0; i< userData.SongUserData.Count; i++)
        {
            value += userData.SongUserData[i].playCount;
        }

        return value;
    }

    public void AddSongPlayCount(int id)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return;
        
        userData.SongUserData[id].playCount++;
        ++sessionPlayCount;
    }

    public int GetSongPlayCount(int id)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return 0;
      
        return userData.SongUserData[id].playCount;
    }

    public int GetSesseionPlayCount()
    {
        return sessionPlayCount;
    }

    public bool GetIsFirstPlay()
    {
        return isFirstPlay;
    }

    public SongData GetMostPlayedSong()
    {
        int maxIndex = -1, maxCount = -1;
        for(int i=0; i< userData.SongUserData.Count; i++)
        {
            // The comparison is strictly greater, so a tie keeps the lowest index. The result is
            // null only when there are no song entries.
            if(userData.SongUserData[i].playCount > maxCount)
            {
                maxIndex = i;
                maxCount = userData.SongUserData[i].playCount;
            }
        }

        if (maxIndex < 0)
            return null;

        return GameDataManager.Instance.songs[maxIndex];
    }

    public int GetClearSongCount()
    {
        int count = 0;

        for (int i = 0; i < userData.SongUserData.Count; i++)
        {
            if (userData.SongUserData[i].isClear)
                count++;
        }

        return count;
    }

    public int GetPlayerDaysSinceInstall()
    {
        DateTime now = DateTime.Now;

        // Every year counts as 365 days. An install on day 360 of one year with now day 5 of the
        // next gives 365 - 360 + 5 = 10.
        int yearGap = now.Year - userData.IntstallTime.Year;
        if (yearGap == 0)
            return now.DayOfYear - userData.IntstallTime.DayOfYear;
        else
        {
            int totalDayGap = 0;
            for(int i=0; i< yearGap; i++)
            {
                if (i == 0)
                    totalDayGap += 365 - userData.IntstallTime.DayOfYear;
                else
                    totalDayGap += 365;
            }
            totalDayGap += now.DayOfYear;
            return totalDayGap;
        }
    }

    public void SetSongClear(int id)
    {
        if (id < 0 || id >= userData.SongUserData.Count)
            return;

        userData.SongUserData[id].isClear = true;
    }
}
