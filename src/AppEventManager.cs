/*
 * Collects player and game statistics into parameter dictionaries and logs them as named app
 * events through the Facebook SDK. Each public Send method reads live state from the
 * PlayerDataManager, GameManager, GameBoardManager and SceneControlManager singletons when it is
 * called. It fills a fresh Dictionary<string, object> and hands it, with an event name and a value
 * to sum, to the one private SendAppEvent, which calls FB.LogAppEvent. Small private helpers turn
 * enums and tier numbers into label strings. Because nothing is cached, callers must invoke each
 * method at the moment the player data matches the state the event describes, for example after
 * the jewel balance has changed.
 */
using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;


/// <summary>
/// Reached elsewhere through AppEventManager.Instance; the class keeps no
/// fields of its own, so every event reflects data read at that call.
/// </summary>
public class AppEventManager : MonoSingleton<AppEventManager>
{
    /// <summary>
    /// A returning player on a new day produces two events, DAILY_PLAYER_STATUS first and then
    /// PLAYER_SESSION_START with Relaunched. A first play produces only a session start with
    /// FirstLaunch, because the daily check excludes first play.
    /// </summary>
    public void SendAppEventByLaunch()
    {
        if (PlayerDataManager.Instance.IsNewDay() && !PlayerDataManager.Instance.GetIsFirstPlay())
        {
            AppEventManager.Instance.SendDailyPlayerStatusAppEvent();
        }
        if (PlayerDataManager.Instance.GetIsFirstPlay())
        {
            AppEventManager.Instance.SendPlayerSessionStartAppEvent(SessionStartedAs.FirstLaunch);
        }
        else
        {
            AppEventManager.Instance.SendPlayerSessionStartAppEvent(SessionStartedAs.Relaunched);
        }
    }

    /// <summary>
    /// IS_FIRST_SESSION is read from GetIsFirstPlay, not derived from the sessionStartedAs
    /// argument, so the two fields come from separate sources.
    /// </summary>
    public void SendPlayerSessionStartAppEvent(SessionStartedAs sessionStartedAs)
    {
        bool isFirstPlay = PlayerDataManager.Instance.GetIsFirstPlay();

        Dictionary<string, object> dicParam = new Dictionary<string, object>();
        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["IS_FIRST_SESSION"] = isFirstPlay ? "YES" : "NO";
        // Yes/no flags are derived from counters: a reward ad count of 0 gives NO, and 3 gives YES
        // while PLAYER_TOTAL_REWARD_AD_COUNT below reports 3.
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        // A constant in every event here; no sound setting is read.
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTileID();
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["SESSION_STARTED_AS"] = sessionStartedAs.ToString();
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["PLAYER_TOTAL_REWARD_AD_COUNT"] = PlayerDataManager.Instance.GetTotalRewardAdCount();

        // A value of 1 makes the event's summed value a plain occurrence count; only GAME_ENDED
        // sums something else.
        int valToSum = 1;
        SendAppEvent("PLAYER_SESSION_START", valToSum, dicParam);
    }

    /// <summary>
    /// Same player snapshot as the session-start event, without the session and reward ad count
    /// fields; SendAppEventByLaunch sends it at most once per launch.
    /// </summary>
    public void SendDailyPlayerStatusAppEvent()
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();
        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTileID();
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();

        int valToSum = 1;
        SendAppEvent("DAILY_PLAYER_STATUS", valToSum, dicParam);
    }

    public void SendPurchasesAppEvent(int useJewel, ConsumedBy consumedBy)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        int valToSum = 1;
        SendAppEvent("PURCHASES", valToSum, dicParam);
    }

    public void SendJewelConsumedAppEvent(int useJewel, ConsumedBy consumedBy)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        // The balance has already been reduced when this runs, so the before value is rebuilt by
        // adding the spend back: 70 owned after spending 30 reports 100 before and 70 after.
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel() + useJewel;
        dicParam["PLAYER_JEWEL_BALANCE_AFTER_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        dicParam["HOW_MANY_JEWELS"] = useJewel;
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTileID();
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";
        // This event's key is spelled ConsumedBy, unlike the upper-case keys around it, and
        // queries must use that exact name.
        dicParam["ConsumedBy"] = consumedBy.ToString();

        int valToSum = 1;
        SendAppEvent("JEWEL_CONSUMED", valToSum, dicParam);
    }

    public void SendJewelEarnedAppEvent(int gainJewel, EarnedBy earnedBy)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTileID();
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";
        // Expects the jewels to be credited already: 150 owned after earning 50 reports 100 before
        // and 150 after.
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel() - gainJewel;
        dicParam["PLAYER_JEWEL_BALANCE_AFTER_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["HOW_MANY_JEWELS"] = gainJewel;
        dicParam["EARNED_BY"] = earnedBy.ToString();

        int valToSum = 1;
        SendAppEvent("JEWEL_EARNED", valToSum, dicParam);
    }

    public void SendGameStartedAppEvent()
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        // Reads the static GameManager.currentSong, so a song must be selected before the event is
        // sent.
        dicParam["SONG_TITLE"] = GameManager.currentSong.song.name;
        dicParam["SONG_NUMBER"] = GameManager.currentSong.id;
        dicParam["BPM_BASE"] = GameManager.Instance.currentMode.bpm;
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        // Subtracting 1 assumes the stored count already includes the play that is starting: a
        // third play reads 3 and reports 2.
        dicParam["PLAY_COUNT_THIS_SONG_BEFORE"] = PlayerDataManager.Instance.GetSongPlayCount(GameManager.currentSong.id) - 1;
        dicParam["SESSION_COUNT_PLAY"] = PlayerDataManager.Instance.GetSesseionPlayCount();
        dicParam["DID_EVER_CLEAR_BEFORE"] = PlayerDataManager.Instance.isClearedSong(GameManager.currentSong.id)? "YES" : "NO";
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        dicParam["IS_SOUND_ON"] = "YES";
        // The tile id comes from GetSelectedTile().id here and in later events, not from
        // GetSelectedTileID as in the session, daily and jewel events.
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTile().id;
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";

        int valToSum = 1;
        SendAppEvent("GAME_STARTED", valToSum, dicParam);
    }

    public void SendGameEndedAppEvent()
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();
        dicParam["SONG_TITLE"] = GameManager.currentSong.song.name;
        dicParam["SONG_NUMBER"] = GameManager.currentSong.id;
        // The tier reached is turned into a label by GetEndState, so 0 is reported as Failed.
        dicParam["END_STATE"] = GetEndState(GameManager.Instance.currentTier);
        dicParam["GIFTBOX_AMOUNT"] = GameManager.Instance.getPresentBoxCount;
        dicParam["IS_CROWN_MODE"] = GameManager.Instance.currentMode.type == ModeType.Crown ? "YES" : "NO";
        // The board's goalBPM at the end of the run is reported as the final tempo, next to the
        // mode's base bpm.
        dicParam["BPM_FINAL"] = GameBoardManager.Instance.goalBPM;
        dicParam["BPM_BASE"] = GameManager.Instance.currentMode.bpm;
        dicParam["SCORE"] = GameManager.Instance.currentScore;
        dicParam["COUNT_CONTINUED"] = GameManager.Instance.restartCount;
        // Key spelling DID_COUNTINUE is kept as written; it is YES once restartCount is above 0.
        dicParam["DID_COUNTINUE"] = GameManager.Instance.restartCount > 0 ? "YES" : "NO";
        // Jewels picked up during play are added to the reward count from GetRewardJewelCount, so
        // 12 collected and 20 rewarded report 32.
        dicParam["JEWEL_REWARDED"] = GameManager.Instance.collectedJewel + GameManager.Instance.GetRewardJewelCount();

        // A stored best score of 0 is treated as no earlier record, so the comparison is skipped
        // and N/A is sent.
        if (PlayerDataManager.Instance.GetBestScore(GameManager.currentSong.id) == 0)
        {
            dicParam["IS_HIGH_SCORE"] = "N/A";
        }
        else
        {
            // Forwards whatever IsBestScore returns for this score; the result depends on whether
            // the stored best was already updated with this run.
            dicParam["IS_HIGH_SCORE"] = PlayerDataManager.Instance.IsBestScore(GameManager.currentSong.id, GameManager.Instance.currentScore) ? "YES" : "NO";
        }

        dicParam["PLAY_COUNT_THIS_SONG_BEFORE"] = PlayerDataManager.Instance.GetSongPlayCount(GameManager.currentSong.id) - 1;
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["SESSION_COUNT_PLAY"] = PlayerDataManager.Instance.GetSesseionPlayCount();
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTile().id;
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";

        // The score is used as the value to sum, so the summed GAME_ENDED value is total points: a
        // run scoring 1250 adds 1250.
        int valToSum = GameManager.Instance.currentScore;
        SendAppEvent("GAME_ENDED", valToSum, dicParam);
    }

    public void SendGameContinuedAppEvent(CostType costType, int cost)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();
        dicParam["SONG_TITLE"] = GameManager.currentSong.song.name;
        dicParam["SONG_NUMBER"] = GameManager.currentSong.id;
        dicParam["END_STATE"] = GetEndState(GameManager.Instance.currentTier);
        dicParam["GIFTBOX_AMOUNT"] = GameManager.Instance.getPresentBoxCount;
        // The board's goalBPM at the moment of continuing is reported as the current tempo.
        dicParam["BPM_CURRENT"] = GameBoardManager.Instance.goalBPM;
        dicParam["BPM_BASE"] = GameManager.Instance.currentMode.bpm;
        // The count is read as it stands; whether it includes this continue depends on whether the
        // caller increments restartCount first.
        dicParam["COUNT_CONTINUED_SO_FAR"] = GameManager.Instance.restartCount;
        dicParam["COST_TYPE"] = costType.ToString();
        // The cost is sent as given for every cost type, unlike the unlock events, which zero it
        // unless jewels were spent.
        dicParam["COST_IN_JEWELS"] = cost;
        dicParam["DID_EVER_CLEAR_BEFORE"] = PlayerDataManager.Instance.isClearedSong(GameManager.currentSong.id)? "YES" : "NO";
        dicParam["PLAY_COUNT_THIS_SONG_BEFORE"] = PlayerDataManager.Instance.GetSongPlayCount(GameManager.currentSong.id) - 1;
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTile().id;
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";

        int valToSum = 1;
        SendAppEvent("GAME_CONTINUED", valToSum, dicParam);
    }

    /// <summary>
    /// The song comes from the argument, not from GameManager.currentSong, so this works from the
    /// lobby as well as in-game, and WHERE records which.
    /// </summary>
    public void SendSongUnlockedAppEvent(SongData songData, int cost)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        dicParam["SONG_TITLE"] = songData.song.name;
        dicParam["SONG_NUMBER"] = songData.id;
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTile().id;
        // Read at call time, so the count includes this song only if the unlock was already saved.
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";
        dicParam["WHERE"] = GetWhere();
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();

        // Only a jewel unlock reports its cost: an AD unlock passed cost 5 sends COST_TYPE AD and
        // COST_IN_JEWELS 0.
        CostType costType = UnlockTypeToCostType(songData.unlock);
        dicParam["COST_TYPE"] =  costType.ToString();
        if (costType == CostType.Jewel)
        {
            dicParam["COST_IN_JEWELS"] =  cost;
        }
        else
        {
            dicParam["COST_IN_JEWELS"] =  0;
        }

        int valToSum = 1;
        SendAppEvent("SONG_UNLOCKED", valToSum, dicParam);
    }

    /// <summary>
    /// Both tile ids come from the caller; no selected tile is read.
    /// </summary>
    public void SendTileChangedAppEvent(int originTileID, int newTileID)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();
        dicParam["TILE_TYPE_BEFORE"] = originTileID;
        dicParam["TILE_TYPE_NEW"] = newTileID;
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["SESSION_COUNT_PLAY"] = PlayerDataManager.Instance.GetSesseionPlayCount();
        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        // Assigning through the indexer replaces an existing key, so setting
        // PLAYER_DAYS_SINCE_INSTALL a second time does not throw as Dictionary.Add would.
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["PLAYER_JEWEL_BALANCE_BEFORE_EVENT"] = PlayerDataManager.Instance.GetOwnJewel();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";

        int valToSum = 1;
        SendAppEvent("TILE_CHANGED", valToSum, dicParam);
    }

    public void SendTileUnlockedAppEvent(TileData tileData, int cost)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAYER_TOTAL_PLAY_COUNT"] = PlayerDataManager.Instance.GetTotalPlayCount();
        // The unlocked tile is named by its nameEn and id, while TILE below is the currently
        // selected tile.
        dicParam["TILE_NAME"] = tileData.nameEn;
        dicParam["TILE_NUMBER"] = tileData.id;
        dicParam["PLAYER_DAYS_SINCE_INSTALL"] = PlayerDataManager.Instance.GetPlayerDaysSinceInstall();
        dicParam["IS_SOUND_ON"] = "YES";
        dicParam["TILE"] = PlayerDataManager.Instance.GetSelectedTile().id;
        dicParam["FAVORITE_SONG_TITLE"] = GetFavoriteSongName();
        dicParam["COUNT_UNLOCKED_SONGS"] = PlayerDataManager.Instance.GetUnlokedSongCount();
        // The tile count appears only in this event.
        dicParam["COUNT_UNLOCKED_TILES"] = PlayerDataManager.Instance.GetUnlokedTileCount();
        dicParam["DID_PLAYER_EVER_WATCH_REWARD_AD"] = PlayerDataManager.Instance.GetTotalRewardAdCount() > 0 ? "YES" : "NO";
        dicParam["DID_PLAYER_EVER_PAY"] = PlayerDataManager.Instance.GetPayCount() > 0 ? "YES" : "NO";

        dicParam["WHERE"] = GetWhere();
        // Same cost rule as song unlocks: a non-jewel unlock type sends 0 jewels whatever cost was
        // passed.
        CostType costType = UnlockTypeToCostType(tileData.unlock);
        dicParam["COST_TYPE"] =  costType.ToString();
        if (costType == CostType.Jewel)
        {
            dicParam["COST_IN_JEWELS"] =  cost;
        }
        else
        {
            dicParam["COST_IN_JEWELS"] =  0;
        }
        
        int valToSum = 1;
        SendAppEvent("TILE_UNLOCKED", valToSum, dicParam);
    }

    /// <summary>
    /// Carries a smaller snapshot than the other events: song, gift box count, continues and where
    /// in the run the box was earned.
    /// </summary>
    public void SendGiftBoxEarnedAppEvent()
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAY_COUNT_THIS_SONG_BEFORE"] = PlayerDataManager.Instance.GetSongPlayCount(GameManager.currentSong.id) - 1;
        dicParam["SONG_TITLE"] = GameManager.currentSong.song.name;
        dicParam["SONG_NUMBER"] = GameManager.currentSong.id;
        dicParam["GIFTBOX_AMOUNT"] = GameManager.Instance.getPresentBoxCount;
        // The current tier is mapped by GetGiftBoxPoint, so tiers below 2 are reported as Unknown.
        dicParam["GIFTBOX_GET_POINT"] = GetGiftBoxPoint(GameManager.Instance.currentTier);
        dicParam["CONTINUE_COUNT"] = GameManager.Instance.restartCount;

        int valToSum = 1;
        SendAppEvent("GIFTBOX_EARNED", valToSum, dicParam);
    }

    public void SendGiftBoxUnlockedAppEvent(RewardInfo rewardInfo)
    {
        Dictionary<string, object> dicParam = new Dictionary<string, object>();

        dicParam["PLAYER_ID"] = SystemInfo.deviceUniqueIdentifier;
        dicParam["PLATFORM"] = GetPlatformName();
        dicParam["PLAY_COUNT_THIS_SONG_BEFORE"] = PlayerDataManager.Instance.GetSongPlayCount(GameManager.currentSong.id) - 1;
        dicParam["SONG_TITLE"] = GameManager.currentSong.song.name;
        dicParam["SONG_NUMBER"] = GameManager.currentSong.id;
        // A negative extraID means the reward has no numbered item and becomes N/A; otherwise the
        // id is sent as text, so this parameter is always a string.
        dicParam["GIFTBOX_REWARD_NUMBER"] = rewardInfo.extraID >= 0 ? rewardInfo.extraID.ToString() : "N/A";
        dicParam["GIFTBOX_REWARD_COUNT"] = rewardInfo.amount;
        dicParam["GIFTBOX_REWARD_TYPE"] = GetRewardName(rewardInfo);        

        int valToSum = 1;
        SendAppEvent("GIFTBOX_UNLOCKED", valToSum, dicParam);
    }

    /// <summary>
    /// The only place the SDK is called, so every event passes through here with its name, value to
    /// sum and parameters.
    /// </summary>
    private void SendAppEvent(string name, int valToSum, Dictionary<string, object> dicParam)
    {
        FB.LogAppEvent(name, valToSum, dicParam);
    }

    /// <summary>
    /// Maps a reward to a label; any reward type other than the three checked falls through to
    /// Unknown.
    /// </summary>
    string GetRewardName(RewardInfo rewardInfo)
    {
        if (rewardInfo.reward == RewardType.Jewel)
        {
            return "Jewel";
        }
        else if (rewardInfo.reward == RewardType.TilePiece)
        {
            // extraID is used as an index into GameDataManager tiles, so a TilePiece reward must
            // carry a valid tile index: extraID 2 yields TilePiece_ followed by tiles[2].nameEn.
            return "TilePiece_" + GameDataManager.Instance.tiles[rewardInfo.extraID].nameEn;
        }
        else if (rewardInfo.reward == RewardType.TileCustomItem)
        {
            return "TileCustomItem";
        }
        return "Unknown";
    }

    /// <summary>
    /// Thresholds are tested from the highest down and the first match wins: 6 or more gives CROWN
    /// BONUSTIME, 5 gives CROWN 2~3, 3 or 4 gives STAR BONUSTIME, 2 gives STAR 2~3, and anything
    /// lower gives Unknown.
    /// </summary>
    string GetGiftBoxPoint(int tier)
    {
        if (tier >= 6)
        {
            return "CROWN BONUSTIME";
        }
        else if (tier >= 5)
        {
            return "CROWN 2~3";
        }
        else if (tier >= 3)
        {
            return "STAR BONUSTIME";
        }
        else if(tier >= 2)
        {
            return "STAR 2~3";
        }
        return "Unknown";
    }

    /// <summary>
    /// GetMostPlayedSong is called once for the null check and again for the name; a null result is
    /// reported as Error instead of throwing.
    /// </summary>
    private string GetFavoriteSongName()
    {
        if (PlayerDataManager.Instance.GetMostPlayedSong() != null)
        {
            return PlayerDataManager.Instance.GetMostPlayedSong().song.name;   
        }
        else
        {
            return "Error";            
        }
    }

    /// <summary>
    /// Jewel and AD unlock types map to the cost types of the same name; every other unlock type
    /// becomes ETC.
    /// </summary>
    CostType UnlockTypeToCostType(UnlockType unlockType)
    {
        if (unlockType == UnlockType.Jewel)
        {
            return CostType.Jewel;
        }
        else if (unlockType == UnlockType.AD)
        {
            return CostType.AD;
        }
        else
        {
            return CostType.ETC;
        }
    }

    /// <summary>
    /// Labels the scene active at call time: Lobby, In-game, or Etc for any other scene type.
    /// </summary>
    string GetWhere()
    {
        if (SceneControlManager.Instance.currentSceneType == SceneType.Lobby)
        {
            return "Lobby";
        }
        else if (SceneControlManager.Instance.currentSceneType == SceneType.Game)
        {
            return "In-game";
        }
        else
        {
            return "Etc";
        }
    }

    /// <summary>
    /// Tier 0 gives Failed and tiers up to 6 give a star count, so 3 gives 3 Star; a negative tier
    /// also passes the max-tier test and is formatted the same way, and tiers above 6 give ETC.
    /// </summary>
    string GetEndState(int tier)
    {
        if (tier == 0)
        {
            return "Failed";
        }
        else if (tier <= TierInfo.GetMaxTier())
        {
            return string.Format("{0} Star", tier);
        }

        return "ETC";
    }

    /// <summary>
    /// Returns the same label on every device; the platform is not detected.
    /// </summary>
    string GetPlatformName()
    {
        return "Mobile Android";
    }
}
