/*
 * Renders one song row in a scrolling lobby list and handles its play, preview, unlock and
 * favourite actions. SetData stores the song and calls Refresh, which rebuilds the row's visuals
 * from the song record plus player state read from PlayerDataManager, so a later change in unlock
 * or favourite state shows once Refresh runs again. Unlocking either spends jewels here or goes
 * through AdMobManager, whose reward callback comes back into ShowUnlock; a now-unlocked song
 * plays an animation before refreshing. The weekly rank layout depends on the parent scroll being
 * a SongListScroll showing its Popular tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LobbySongButton : DynamicScrollItem<SongData>
{
    /// <summary>
    /// Set in SetData; every method but ToggleFavorite reads it without a null check, so SetData
    /// must run first.
    /// </summary>
    private SongData songData;

    [Header("Sprites")]
    [SerializeField] private Sprite[] spritedifficultyTag;

    [Header("UI")]
    [SerializeField] private GameObject songLeftInfo;
    [SerializeField] private GameObject rankInfo;
    [SerializeField] private Text textSongID;
    [SerializeField] private Text textSongName;
    [SerializeField] private Text textSongComposer;
    [SerializeField] private Text textDifficulty;
    [SerializeField] private Text textRank;
    [SerializeField] private Image imageBackgroundLeftInfo;
    [SerializeField] private Image imageBackgroundLeftInfoLock;
    [SerializeField] private Image difficultyTag;
    [SerializeField] private Image imageLock;
    [SerializeField] private Image imageTag;
    [SerializeField] private Image imageTiara;
    [SerializeField] private Button playButton;
    [SerializeField] private Toggle toggleFavorite;

    [SerializeField] private TierUI tierUI;
    [SerializeField] private LockUI lockUI;
    [SerializeField] private RankChangeUI rankChangeUI;

    public override void SetData(SongData songData, int index, DynamicScroll<SongData> parentScroll = null)
    {
        base.SetData(songData, index, parentScroll);
        // Stored before Refresh because each helper reads the song from this field.
        this.songData = songData;

        Refresh();
    }

    public override void Refresh()
    {
        // 원곡 정보
        var data = LocalizingStringManager.Instance.GetSongInfo(songData.id).Split('-');
        // The localized info string is split on '-', with the composer before the first dash and
        // the title after it: "A - B" gives name "B" and composer "A". Any text after a second
        // dash is dropped.
        textSongName.text = data[1].Trim();
        textSongComposer.text = data[0].Trim(); 
        
        // Ids are zero-based, so id 0 is shown as 1.
        textSongID.text = (songData.id + 1).ToString();

        // 즐겨찾기 UI
        toggleFavorite.isOn = PlayerDataManager.Instance.IsFavoriteSong(songData.id);

        // 태그
        if (songData.tag == TagType.None)
        {
            imageTag.enabled = false;
        }
        else
        {
            imageTag.enabled = true;

            // Places the tag just past the rendered title width plus a 10-unit gap; a 200-wide
            // title puts the tag at x = 210.
            imageTag.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(textSongName.preferredWidth + 10f, 0);

            // The shared tag sprite array is indexed by the tag enum value.
            imageTag.sprite = UIManager.Instance.UISpriteLink.tagImage[(int)songData.tag];
        }

        tierUI.ShowTier(PlayerDataManager.Instance.GetSongTier(songData.id), true);

        // 잠금 UI
        SetLockUI();

        // 난이도
        difficultyTag.sprite = spritedifficultyTag[(int)songData.difficulty];
        LocalizingStringManager.Instance.SetLangValue(textDifficulty, "Difficulty_" + songData.difficulty);

        // Runs after SetLockUI, so the filled-in lock panel is visible only while the song is
        // still locked.
        SetObjectByUnlocked();

        SetRanking();
    }


    private void SetLockUI()
    {
        lockUI.SetLockUI(songData.unlock, PlayerDataManager.Instance.GetSongCollect(songData.id), songData.price);
    }

    private void SetObjectByUnlocked()
    {
        bool isUnlocked = PlayerDataManager.Instance.isUnlockedSong(songData.id);

        playButton.gameObject.SetActive(isUnlocked);
        lockUI.gameObject.SetActive(!isUnlocked);
        imageLock.gameObject.SetActive(!isUnlocked);
        imageBackgroundLeftInfoLock.gameObject.SetActive(!isUnlocked);
    }

    private void SetRanking()
    {
        // With no parent scroll the row falls back to the plain layout without rank info.
        if (parentScroll == null)
        {
            rankChangeUI.gameObject.SetActive(false);
            rankInfo.SetActive(false);
            songLeftInfo.SetActive(true);

            return;
        }

        // The cast assumes the parent is a SongListScroll.
        if ((parentScroll as SongListScroll).GetCurrentTapType() == TapType.Popular)
        {
            songLeftInfo.SetActive(false);
            rankInfo.SetActive(true);
            rankChangeUI.gameObject.SetActive(true);

            // Rank comes from the row position and is one-based, so index 0 shows rank 1.
            LocalizingStringManager.Instance.SetLangValueParam(textRank, "Rank_Unit", (index + 1).ToString());

            // Today's week number (weeks start Monday, and the first week has at least four days)
            // is wrapped over the available weekly sets; week 27 with 4 sets picks set 3.
            // SongListScroll.GetSongList makes the same choice, and the two must match so rank
            // changes line up with the listed songs.
            int currentWeek = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(
                    DateTime.Today,
                    System.Globalization.CalendarWeekRule.FirstFourDayWeek,
                    DayOfWeek.Monday) % GameDataManager.Instance.popularSongData.Length;

            // The rank change is looked up by this row's index in the same weekly set.
            rankChangeUI.SetRankChange(GameDataManager.Instance.popularSongData[currentWeek].Rankfluctuation[index]);

            Sprite[] rankTops = UIManager.Instance.UISpriteLink.rankTop;

            // Each row before the last sprite gets its own sprite, and later rows share the last
            // one; with 4 sprites, ranks 1 to 3 get their own and rank 4 onward use the fourth.
            if (index < rankTops.Length - 1)
            {
                imageTiara.sprite = UIManager.Instance.UISpriteLink.rankTop[index];
            }
            else
            {
                imageTiara.sprite = UIManager.Instance.UISpriteLink.rankTop[rankTops.Length - 1];
            }

            // The tiara sprites can differ in size, so the image is resized to each one.
            imageTiara.SetNativeSize();
        }
        else
        {
            rankChangeUI.gameObject.SetActive(false);
            songLeftInfo.SetActive(true);
            rankInfo.SetActive(false);
        }
    }

    public void OnPressPlayGame()
    {
        if (PlayerDataManager.Instance.isUnlockedSong(songData.id))
        {
            // Stored statically so SongListScroll can scroll back to this song when the lobby
            // loads again.
            GameManager.currentSong = songData;
            // The song preview is stopped before the scene change.
            SongPlayManager.Instance.StopSong();
            SoundManager.Instance.PlaySFX("mcpt_lobby_play");
            SceneControlManager.Instance.LoadSceneAsync(SceneType.Game, LoadingType.Fade_Default);
        }
    }

    public void OnPressPlaySong()
    {
        if (PlayerDataManager.Instance.isUnlockedSong(songData.id))
        {
                SongPlayManager.Instance.PlaySong(songData.song);
        }
    }

    /// <summary>
    /// Does nothing for songs that are already unlocked.
    /// </summary>
    public void UnlockSong()
    {
        if (PlayerDataManager.Instance.isUnlockedSong(songData.id))
            return;

        switch (songData.unlock)
        {
            case UnlockType.Jewel:
                if (PlayerDataManager.Instance.GetOwnJewel() >= songData.price)
                {
                    // Collect progress is raised by the full price before the jewels are spent,
                    // and ShowUnlock then checks the resulting unlock state.
                    PlayerDataManager.Instance.GainSongCollect(songData.id, songData.price);

                    PlayerDataManager.Instance.UseJewel(songData.price, ConsumedBy.UnlockSong);
                    ShowUnlock();
                }
                else
                {
                    // Without enough jewels, the rewarded-ad popup opens instead.
                    PopupManager.Instance.Open(PopupType.PopupRewardAd);
                }
                break;
            case UnlockType.AD:
                SoundManager.Instance.PlaySFX("mcpt_common_click");
                // ShowUnlock is called only after AdMobManager.Update grants the reward, and it is
                // never called if the video was not loaded.
                AdMobManager.Instance.ShowRewardAd(new RewardInfo(RewardType.SongUnlockCount, 1, songData.id), ShowUnlock);
                break;
        }
    }

    /// <summary>
    /// If the song is still locked after a reward, only Refresh runs, so the lock UI shows the new
    /// progress.
    /// </summary>
    public void ShowUnlock()
    {
        if (PlayerDataManager.Instance.isUnlockedSong(songData.id))
        {
            StartCoroutine(UnlockCoroutine());
        }
        else
        {
            Refresh();
        }

    }

    private IEnumerator UnlockCoroutine()
    {
        GetComponent<Animator>().Play("Unlock");

        // Refresh waits 0.66 seconds so the Unlock animation on this object plays over the locked
        // visuals before they are replaced.
        yield return new WaitForSeconds(0.66f);

        Refresh();
    }

    public void ToggleFavorite(bool isOn)
    {
        // Returns when SetData has not run yet.
        if (songData == null)
        {
            return;
        }

        if (isOn)
        {
            PlayerDataManager.Instance.AddFavoriteSong(songData.id);
        }
        else
        {
            PlayerDataManager.Instance.RemoveFavoriteSong(songData.id);
        }
    }
}
