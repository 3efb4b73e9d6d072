/*
 * Loads the song, tile, gift box drop, gift box reward and popular song sheets from Resources
 * once, in Awake. Songs and tiles become dictionaries keyed by id, and rewards are keyed by reward
 * type. Each song sheet row is paired with a JSON chart parsed by SongParser and with its
 * localized info text. GetPresentBoxProbability later reads the drop sheet loaded here.
 */
using System.Collections.Generic;
using UnityEngine;

//해당 팩토리 객체 타입은 Resources.Load로 불러오기 때문에 이름이 알려가 같아야 한다.
public class GameDataManager : MonoSingleton<GameDataManager>
{

    /// <summary>
    /// Holds only sheet rows whose chart file loaded; Dictionary.Add throws on a repeated id.
    /// </summary>
    public Dictionary<int, SongData> songs = new Dictionary<int, SongData>();
    public Dictionary<int, TileData> tiles = new Dictionary<int, TileData>();
    /// <summary>
    /// One entry per reward type; a repeated type makes Add throw.
    /// </summary>
    public Dictionary<RewardType, PresentBoxRewardSheetData> presentBoxRewards = new Dictionary<RewardType, PresentBoxRewardSheetData>();
    public PresentBoxDropSheetData[] presentBoxDropData;
    public PopularSongSheetData[] popularSongData;
    public TileDataLink tileDataLink;

    public override void Awake()
    {
        base.Awake();
        GetSongData();
        GetTileData();
        GetPresentBoxDropData();
        GetPresentBoxRewardData();
        GetPopularSongData();
    }

    void GetPopularSongData()
    {
        PopularSongSheet songSheet = Resources.Load<PopularSongSheet>("Sheets/PopularSongSheet");
        popularSongData = songSheet.dataArray;
    }

    void GetPresentBoxRewardData()
    {
        PresentBoxRewardSheet rewardSheet = Resources.Load<PresentBoxRewardSheet>("Sheets/PresentBoxRewardSheet");
        for (int i = 0; i < rewardSheet.dataArray.Length; i++)
        {
            presentBoxRewards.Add(rewardSheet.dataArray[i].REWARDTYPE, rewardSheet.dataArray[i]);
        }
    }

    void GetPresentBoxDropData()
    {
        PresentBoxDropSheet dropSheet = Resources.Load<PresentBoxDropSheet>("Sheets/PresentBoxDropSheet");
        presentBoxDropData = dropSheet.dataArray;
    }

    //타일
    void GetTileData()
    {
        TileSheet tileSheet = Resources.Load<TileSheet>("Sheets/TileSheet");
        // A missing sheet leaves tiles empty without an error.
        if (tileSheet == null)
        {
            return;
        }
        for (int i = 0; i < tileSheet.dataArray.Length; i++)
        {
            TileData tileData = new TileData(tileSheet.dataArray[i].ID, tileSheet.dataArray[i].UNLOCKTYPE, tileSheet.dataArray[i].Price, tileSheet.dataArray[i].TAGTYPE);
            tiles.Add(tileData.id, tileData);
        }
    }

    //곡
    void GetSongData()
    {
        SongSheet songSheet = Resources.Load<SongSheet>("Sheets/SongSheet");
        if (songSheet == null)
        {
            return;
        }
        for (int i = 0; i < songSheet.dataArray.Length; i++)
        {
            Song song = GetSong(songSheet.dataArray[i].Songjsonname);
            // Rows whose chart is not found are skipped, so songs may hold fewer entries than the
            // sheet.
            if (song != null)
            {
                string songInfo = LocalizingStringManager.Instance.GetSongInfo(songSheet.dataArray[i].ID);
                SongData songData = new SongData(song, songSheet.dataArray[i].ID, songInfo, songSheet.dataArray[i].DIFFICULTY, songSheet.dataArray[i].TAGTYPE, songSheet.dataArray[i].UNLOCKTYPE, songSheet.dataArray[i].Price);
                songs.Add(songData.id, songData);
            }
        }
    }

    //노래 정보 GET -> 파일 이름을 반환해서 TextAsset Load -> Call JSON Parsing
    Song GetSong(string songName)
    {
        // Chart files are looked up by name under the Resources JSON folder.
        TextAsset songFile = Resources.Load<TextAsset>("JSON/" + songName);

        if (songFile != null)
        {
            return SongParser.ParseSong(songFile.text); //jsonFile안에 담긴 내용을 text로 얻어낼 수 있다
        }

        return null;
    }

    public int GetPresentBoxProbability(Difficulty difficulty , int tier, bool isPlayedTier)
    {
        // Drop sheet rows are told apart by Type: 1 for an already played tier, 0 otherwise.
        int playedIndex = isPlayedTier ? 1 : 0;

        int tierIndex;
        // Tiers 0 to 2 use column 0, tiers 3 and 4 column 1, tier 5 column 2, and tier 6 and above
        // column 3. For example, tier 4 reads Dropprobability[1].
        if (tier >= 6)//Songsheet의 Tiers 최대 6
        {
            tierIndex = 3;
        }
        else if (tier >= 5)
        {
            tierIndex = 2;
        }
        else if (tier >= 3)
        {
            tierIndex = 1;
        }
        else
        {
            tierIndex = 0;
        }

        for (int i = 0; i < presentBoxDropData.Length; i++)
        {
            if (presentBoxDropData[i].DIFFICULTY == difficulty && presentBoxDropData[i].Type == playedIndex)
            {
                return presentBoxDropData[i].Dropprobability[tierIndex];
            }
        }
        // When no row matches both the difficulty and the played state, the chance is 0.
        return 0;
    }
}
