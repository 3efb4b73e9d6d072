/*
 * Drives the lobby from a fresh save and checks the title handover, the song tabs, previews,
 * unlocking by jewels or ads, favourites, the tile shop, the reward ad, the back key and Korean
 * text. Each test begins with 100 jewels: song 0 can be played, song 1 is sold for jewels and song
 * 2 opens after ads. As these tests use it, a "#n" suffix on a click picks the n-th matching
 * object; for example "ToggleFavorite#3" marks song 2 as a favourite.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
    PlayerDataManager player => PlayerDataManager.Instance;

    [Fact]
    public void TitleHandsOverToTheLobbyWithTheStartingJewels()
    {
        Play.Start();
        Assert.Equal(SceneType.Lobby, SceneControlManager.Instance.currentSceneType);
        // 100 is the starting balance every later jewel sum in these tests builds on.
        Assert.Equal(100, player.GetOwnJewel());
        Assert.Contains(FB.events, e => e.name == "PLAYER_SESSION_START");
        Assert.Contains("mcpt_signal", AudioSource.played);
    }

    [Fact]
    public void TabsListTheirSongs()
    {
        Play.Start();
        Assert.Equal(new[] { 0, 1, 2 }, Play.SongsListed());
        Play.Do("click Recommend");
        // Each tab has its own order: the default tab lists 0, 1, 2 and Recommend lists 1, 2, 0.
        Assert.Equal(new[] { 1, 2, 0 }, Play.SongsListed());
        Play.Do("click Favorite");
        // An empty Favorite tab shows a hint text in place of songs.
        Assert.Empty(Play.SongsListed());
        Assert.Contains(Engine.objects, g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Text>()?.text == "Tap the heart on a song to add it here.");
        Play.Do("click Music");
        // Single, not Contains: the coming-soon line must appear exactly once.
        Assert.Single(Engine.objects, g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Text>()?.text == "More songs coming soon");
    }

    [Fact]
    public void PreviewPlaysTheSongsNotesOnlyWhenUnlocked()
    {
        Play.Start();
        // Cleared so that only the clips from the previews are counted.
        AudioSource.played.Clear();
        Play.Do("click PreviewButton#2");
        Play.Do("wait 2");
        // Previewing locked song 1 plays nothing but the click sound.
        Assert.DoesNotContain(AudioSource.played, clip => clip != "mcpt_common_click");
        Play.Do("click PreviewButton");
        Play.Do("wait 2");
        var firstChord = GameDataManager.Instance.songs[0].song.chordList[0].noteList.Select(n => n.key);
        // Every key of song 0's first chord must be among the clips that were played.
        Assert.Superset(firstChord.ToHashSet(), AudioSource.played.ToHashSet());
    }

    [Fact]
    public void PlayLoadsTheGameForTheSong()
    {
        Play.Start();
        Play.Do("click PlayButton");
        Play.Do("wait 2");
        Assert.Equal("Game", SceneManager.activeScene);
        Assert.Equal(0, GameManager.currentSong.id);
        // Two start tiles are offered, in lane 0 and lane 2, matching the two modes.
        Assert.Equal(2, GameBoardManager.Instance.GetComponentsInChildren<TileStart>(false).Length);
    }

    [Fact]
    public void JewelsUnlockASongOnlyWhenEnoughAreOwned()
    {
        Play.Start();
        // 100 - 75 leaves 25, which is too few for song 1, so the reward-ad popup is offered
        // instead.
        player.UseJewel(75, ConsumedBy.Tile);
        Play.Do("click LockUI");
        Assert.Equal(PopupType.PopupRewardAd, Play.TopPopup);
        Assert.False(player.isUnlockedSong(1));
        Play.Do("click CloseButton");
        player.GainJewel(5);
        Play.Do("click LockUI");
        Play.Do("wait 1");
        // Adding 5 makes 30, and the unlock takes all 30, leaving 0.
        Assert.Equal(0, player.GetOwnJewel());
        Assert.True(player.isUnlockedSong(1));
        // Two active PlayButtons now: one for song 0 and one for the newly unlocked song 1.
        Assert.Equal(new[] { "PlayButton", "PlayButton" }, Engine.objects.Where(g => g.activeInHierarchy && g.name == "PlayButton").Select(g => g.name));
    }

    [Fact]
    public void EachWatchedAdCountsTowardsAnAdSong()
    {
        Play.Start();
        Play.Do("click LockUI#2");
        Play.Do("wait 1");
        // Each watched ad adds one to song 2's count; it unlocks after the second.
        Assert.Equal(1, player.GetSongCollect(2));
        Assert.False(player.isUnlockedSong(2));
        Play.Do("click LockUI#2");
        Play.Do("wait 1");
        Assert.True(player.isUnlockedSong(2));
    }

    [Fact]
    public void FavouritesFillTheFavoriteTab()
    {
        Play.Start();
        Play.Do("click ToggleFavorite#3");
        Play.Do("click Favorite");
        Assert.Equal(new[] { 2 }, Play.SongsListed());
        // In the Favorite tab the first toggle is song 2's, so this clears it again.
        Play.Do("click ToggleFavorite");
        Assert.False(player.IsFavoriteSong(2));
    }

    [Fact]
    public void TileShopSellsForJewelsAndSelectsOnlyUnlockedTiles()
    {
        Play.Start();
        Play.Do("click TileSelect");
        Play.Do("click TileSelectButton#2");
        // Choosing a locked tile gives a warning rather than selecting it.
        Assert.Equal(PopupType.PopupWarning, Play.TopPopup);
        Play.Do("click CloseButton");
        Play.Do("click LockUI");
        Assert.Equal(PopupType.PopupTileBuy, Play.TopPopup);
        Play.Do("click BuyButton");
        Assert.Equal(PopupType.PopupTileGet, Play.TopPopup);
        // Buying tile 1 takes 50 of the 100 jewels and selects it at once.
        Assert.Equal(50, player.GetOwnJewel());
        Assert.Equal(1, player.GetSelectedTileID());
        Play.Do("back");
        Play.Do("click TileSelectButton");
        Assert.Equal(0, player.GetSelectedTileID());
    }

    [Fact]
    public void RewardAdGivesTwentyJewelsTenTimesADay()
    {
        Play.Start();
        PopupManager.Instance.Open(PopupType.PopupRewardAd);
        Play.Do("click RewardAdButton");
        Play.Do("wait 1");
        // The first ad pays 20 (100 to 120) and closes the popup.
        Assert.Equal(120, player.GetOwnJewel());
        Assert.Null(Play.TopPopup);
        // Nine more views make ten for the day, so the next click pays nothing.
        for (int i = 1; i < 10; i++) player.ViewDailyRewardAd();
        PopupManager.Instance.Open(PopupType.PopupRewardAd);
        Play.Do("click RewardAdButton");
        Assert.Equal(120, player.GetOwnJewel());
    }

    [Fact]
    public void BackKeyClosesTheTopPopupThenAsksToQuit()
    {
        Play.Start();
        Play.Do("click TileSelect");
        Play.Do("click TileSelectButton#2");
        Play.Do("back");
        Assert.Equal(PopupType.PopupTileSelect, Play.TopPopup);
        Play.Do("back");
        Assert.Null(Play.TopPopup);
        Play.Do("back");
        // With no popup left, the back key opens a quit confirmation.
        Assert.Equal(PopupType.PopupCommon, Play.TopPopup);
        Play.Do("click YesButton");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void KoreanDevicesReadTheKoreanColumn()
    {
        Play.Start(language: SystemLanguage.Korean);
        Assert.Contains(Engine.objects, g => g.activeInHierarchy && g.GetComponent<UnityEngine.UI.Text>()?.text == "쉬움");
        // A missing key comes back as its name behind "Key : ".
        Assert.Equal("Key : Nowhere", LocalizingStringManager.Instance.GetLangValue("Nowhere"));
    }
}
