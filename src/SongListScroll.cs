/*
 * Drives the lobby song list. It picks which songs to show for the active tab and hands them to
 * the dynamic scroll as LobbySongButton rows. All songs are cached once in Awake, while the
 * Recommended and Favourite tabs read player state each time the list is rebuilt. Tab toggles call
 * ToggleValueChanged, and rows call GetCurrentTapType to decide whether to show weekly ranks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SongListScroll : DynamicScroll<SongData>
{
    [Header("SongListScroll")]
    [SerializeField] private LobbySongButton songButtonPrefab;
    [SerializeField] private RectTransform willUpdateButtonPrefab;
    [SerializeField] private Text textEmptyListDesc;

    private RectTransform RT;
    /// <summary>
    /// Holds the enum's default value until a tab toggle turns on.
    /// </summary>
    private TapType currentTapType;
    private SongData[] songDataList;
 
	protected override void Awake()
	{
        base.Awake();

        songDataList = GameDataManager.Instance.songs.Values.ToArray();
    }

    protected override void Start()
    {
        base.Start();

        RefreshList(currentTapType);

        // After a game, GameManager.currentSong is set, and its id is used as the scroll index to
        // bring that song back into view.
        if (GameManager.currentSong != null)
        {
            MoveScrollByIndex(GameManager.currentSong.id);
        }
    }

    public void ToggleValueChanged(Toggle change)
    {
        // Only the toggle that turns on is handled, so switching tabs in a toggle group rebuilds
        // the list once.
        if (change.isOn)
        {
            // The toggle's GameObject name must match a TapType member exactly, or Enum.Parse
            // throws.
            currentTapType = (TapType)Enum.Parse(typeof(TapType), change.name);

            SoundManager.Instance.PlaySFX("mcpt_common_click");
            
            RefreshList(currentTapType);
        }
    }

    public TapType GetCurrentTapType()
    {
        return currentTapType;
    }

    private List<SongData> GetSongList(TapType tapType)
    {
        switch (tapType)
        {
            case TapType.Music:         return songDataList.ToList();
            case TapType.Recommend:     return PlayerDataManager.Instance.GetRecommendedSongList();
            case TapType.Popular:
                var list = new List<SongData>();

                // Makes the same weekly set choice as LobbySongButton.SetRanking.
                int currentWeek = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(
                    DateTime.Today, 
                    System.Globalization.CalendarWeekRule.FirstFourDayWeek,
                    DayOfWeek.Monday) % GameDataManager.Instance.popularSongData.Length;

                for (int i = 0; i < GameDataManager.Instance.popularSongData[currentWeek].Rank.Length; i++)
                {
                    // Rank holds indexes into the cached song array, in rank order.
                    list.Add(songDataList[GameDataManager.Instance.popularSongData[currentWeek].Rank[i]]);
                }
                return list;

            case TapType.Favorite:
                var favoriteList = new List<SongData>();

                for (int i = 0; i < songDataList.Length; i++)
                {
                    if (PlayerDataManager.Instance.IsFavoriteSong(songDataList[i].id))
                    {
                        favoriteList.Add(songDataList[i]);
                    }
                }

                return favoriteList;
        }

        // Any other tab shows all songs.
        return songDataList.ToList();
    }

    public void RefreshList(TapType tapType)
    {
        // Skips rebuilding outside play mode.
        if (!Application.IsPlaying(this))
        {
            return;
        }

        var dataList = GetSongList(tapType);

        if (dataList == null || dataList.Count == 0)
        {
            textEmptyListDesc.gameObject.SetActive(true);
            // The empty-list key is built from the tab name; the Favorite tab looks up
            // Lobby_Tap_Favorite_Empty.
            LocalizingStringManager.Instance.SetLangValue(textEmptyListDesc, $"Lobby_Tap_{tapType}_Empty");
        }
        else
        {
            textEmptyListDesc.gameObject.SetActive(false);
        }

        if(tapType == TapType.Music)
        {
            // Only the full song list passes the extra prefab to SetScroll.
            SetScroll(dataList, songButtonPrefab, willUpdateButtonPrefab);
        }
        else
        {
            SetScroll(dataList, songButtonPrefab);
        }
    }
}
