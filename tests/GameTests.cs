/*
 * Drives a run of the game with the same commands a host sends (clicks, taps on a row and column,
 * holds, waits) and checks scoring, tiers, revives, popups and the way back to the lobby. Each
 * test starts with Play.Start, which resets the engine, deletes the save unless keepSave is set,
 * seeds Random with 1 and loads the title, so the song list and chart come out the same every run.
 * Player.Start opens the first song and taps a start tile. Player.PlayUntil then taps the lowest
 * live tile each frame. Every Play.Do asserts that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Read through the singletons on each use rather than cached, so after a second Play.Start a
    /// test sees the instance that is current then.
    /// </summary>
    GameManager game => GameManager.Instance;
    PlayerDataManager player => PlayerDataManager.Instance;

    [Fact]
    public void EachStartTileStartsItsMode()
    {
        // Lane 0 starts Star and lane 2 starts Crown; the game is restarted for each pair so the
        // second run inherits nothing from the first.
        foreach (var (lane, mode) in new[] { (0, ModeType.Star), (2, ModeType.Crown) })
        {
            Play.Start();
            Player.Start(lane);
            Assert.True(game.isPlaying);
            Assert.Equal(mode, game.currentMode.type);
            // Before any tier is reached the goal BPM is exactly the chosen mode's bpm from the
            // song chart.
            Assert.Equal(GameManager.currentSong.song.modeList[mode].bpm, GameBoardManager.Instance.goalBPM);
            // Passing false skips inactive objects, so only the tapped lane's start tile is left
            // on the board.
            Assert.Equal(new[] { lane }, GameBoardManager.Instance.GetComponentsInChildren<TileStart>(false).Select(t => t.col));
        }
    }

    [Fact]
    public void OnlyTheLowestTileScores()
    {
        Play.Start();
        Player.Start();
        // Sorted by row, so tiles[0] is the lowest tile still to play and tiles[1] the next one
        // up.
        var tiles = GameBoardManager.Instance.GetComponentsInChildren<TileNormal>(false).OrderBy(t => t.row).ToList();
        // Tapping the second tile first scores nothing, and the later taps show it does not end
        // the run either.
        Play.Do($"tap {tiles[1].row} {tiles[1].col}");
        Assert.Equal(0, game.currentScore);
        Play.Do($"tap {tiles[0].row} {tiles[0].col}");
        Play.Do($"tap {tiles[1].row} {tiles[1].col}");
        Assert.Equal(2, game.currentScore);
    }

    [Fact]
    public void HoldingALongTileScoresByTheTimeHeld()
    {
        Play.Start();
        Player.Start();
        Player.PlayUntil(() => Player.Lowest is TileLong);
        var tile = Player.Lowest;
        int score = game.currentScore;
        Play.Do($"hold {tile.row} {tile.col}");
        Play.Do("wait 1");
        Play.Do("release");
        // One second of holding adds the tile's length: a score of 5 and a length-3 tile give 8.
        Assert.Equal(score + tile.length, game.currentScore);
        Player.PlayUntil(() => Player.Lowest is TileLong);
        tile = Player.Lowest;
        score = game.currentScore;
        // A plain tap on a long tile, with no hold, adds only 1.
        Play.Do($"tap {tile.row} {tile.col}");
        Assert.Equal(score + 1, game.currentScore);
    }

    [Fact]
    public void RowsRaiseTheTierAndSpeedButANewStepNeedsAClear()
    {
        Play.Start();
        Player.Start();
        var mode = game.currentMode;
        Player.PlayUntil(() => game.currentTier == 1);
        // One tier raises the goal by the mode's ppq: bpm 120 with ppq 10 gives 130.
        Assert.Equal(mode.bpm + mode.ppq, GameBoardManager.Instance.goalBPM);
        // The tier is stored for song 0 during the run, not only when it ends.
        Assert.Equal(1, player.GetSongTier(0));
        Player.PlayUntil(() => game.currentTier == TierInfo.oneStepTierSize);
        // Even the largest possible upgrade leaves the tier at the step's size during this run.
        game.UpgradeTier(int.MaxValue);
        Assert.Equal(TierInfo.oneStepTierSize, game.currentTier);
    }

    [Fact]
    public void AWrongTapEndsTheRun()
    {
        Play.Start();
        Player.Start();
        // Right after the start on the seeded chart, row 3 column 1 is a wrong cell, and the run
        // stops at once.
        Play.Do("tap 3 1");
        Assert.False(game.isPlaying);
        // The game-over popup opens only after a delay, hence the wait.
        Play.Do("wait 3");
        Assert.Equal(PopupType.PopupGameOver, Play.TopPopup);

        // On a screen of half the canvas's pixels the touch is judged, and marked, on its cell.
        (Screen.width, Screen.height) = (540, 960);
        // The finally block puts back the 1080x1920 screen so later tests are not judged on the
        // half-size one.
        try
        {
            Play.Start();
            Player.Start();
            Play.Do("tap 3 1");
            var fail = GameBoardManager.Instance.GetComponentsInChildren<Transform>(false).Single(t => t.name.StartsWith("TileFail"));
            // x is 1080 / 4 = 270 canvas units, not 540 / 4 = 135 screen pixels, so the touch was
            // scaled back to the canvas before being placed.
            Assert.Equal(new Vector2(1080 / 4, 3 * GameBoardManager.Instance.GetTileHeight()), (Vector2)fail.localPosition);
        }
        finally { (Screen.width, Screen.height) = (1080, 1920); }
    }

    [Fact]
    public void AMissedTileEndsTheRun()
    {
        Play.Start();
        Player.Start();
        // Eight seconds without a tap lets a tile go unplayed, which ends the run.
        Play.Do("wait 8");
        Assert.Equal(PopupType.PopupGameOver, Play.TopPopup);
        Assert.Contains("C1", AudioSource.played);
    }

    [Fact]
    public void RevivesAreFreeOnceThenCostDoublingJewels()
    {
        Play.Start();
        Player.Start();
        // Starting from 100 jewels, the first revive costs 0, the second 5 and the third 10,
        // leaving 100, 95 and 85.
        foreach (int jewels in new[] { 100, 95, 85 })
        {
            Play.Do("wait 8");
            Play.Do("click JewelRestartButton");
            Assert.Equal(jewels, player.GetOwnJewel());
            Assert.False(game.isPlaying);
            // A revive does not resume play by itself; only the restart tile does.
            Player.TapRestartTile();
            Assert.True(game.isPlaying);
        }
        Play.Do("wait 8");
        // Spending all 85 leaves nothing for the next, doubled price, so a warning opens instead
        // of a revive.
        player.UseJewel(85, ConsumedBy.Tile);
        Play.Do("click JewelRestartButton");
        Assert.Equal(PopupType.PopupWarning, Play.TopPopup);
    }

    [Fact]
    public void PauseStopsTheRunUntilTheRestartTile()
    {
        Play.Start();
        Player.Start();
        Play.Do("wait 0.5");
        // Resuming from pause leaves the run stopped, just as after a revive.
        Play.Do("pause");
        Play.Do("resume");
        Assert.False(game.isPlaying);
        Player.TapRestartTile();
        Assert.True(game.isPlaying);
    }

    [Fact]
    public void BonusTilesPayAJewelAndCrownPlaysTheSongTwice()
    {
        Play.Start();
        // Lane 2 starts Crown mode, as the first test shows.
        Player.Start(2);
        Player.PlayUntil(() => game.isBonusTime);
        int jewels = player.GetOwnJewel();
        var bonus = GameBoardManager.Instance.GetComponentsInChildren<TileBonus>(false).First();
        Play.Do($"tap {bonus.row} {bonus.col}");
        Assert.Equal(jewels + 1, player.GetOwnJewel());
        // The bonus jewel is paid into the owned jewels at once and is also counted for the run.
        Assert.Equal(1, game.collectedJewel);
        Player.PlayUntil(() => !game.isBonusTime);
        Assert.True(game.isPlaying);
        // After the bonus the run goes on and the play count is 1, meaning the song has started
        // its second pass.
        Assert.Equal(1, game.songPlayCount);
    }

    [Fact]
    public void GiftBoxOpensIntoRewardsThenTheResult()
    {
        Play.Start();
        Player.Start();
        // With no condition, the loop plays until a popup opens; at the end of the song that popup
        // is the present box.
        Player.PlayUntil();
        Assert.Equal(PopupType.PopupOpenPresentBox, Play.TopPopup);
        int jewels = player.GetOwnJewel();
        Play.Do("click PresentBoxClose");
        // The box's reward is random under the seed, so either jewels or pieces of puzzle tile 3
        // will do.
        Assert.True(player.GetOwnJewel() > jewels || player.GetTileCollect(3) > 0);
        Assert.Contains("mcpt_box_open", AudioSource.played);
        Play.Do("click ClaimButton");
        // The result popup only has to exist, because another popup may open above it, as the
        // review test shows.
        Assert.Contains(PopupType.PopupGameResult, Engine.objects.Select(g => g.GetComponent<Popup>()).Where(p => p).Select(p => p.type));
    }

    [Fact]
    public void ResultSavesTheBestScoreAndPaysByTier()
    {
        Play.Start();
        Player.Start();
        Player.PlayUntil();
        Play.Do("click PresentBoxClose");
        int jewels = player.GetOwnJewel();
        Play.Do("click ClaimButton");
        Assert.Equal(game.currentScore, player.GetBestScore(0));
        Assert.Equal(jewels + 10, player.GetOwnJewel());
        Assert.Contains(Engine.objects, g => g.activeInHierarchy && g.name == "NewBestTag");

        // Reloading from the prefs file checks that the jewels and the tier were written to disk,
        // not only held in memory.
        Play.Start(keepSave: true);
        Assert.Equal(jewels + 10, player.GetOwnJewel());
        Assert.Equal(3, player.GetSongTier(0));
    }

    [Fact]
    public void AHighTierRunAsksForAReviewOnce()
    {
        Play.Start();
        Player.Start();
        Player.PlayUntil();
        Play.Do("click PresentBoxClose");
        Play.Do("click ClaimButton");
        Assert.Equal(PopupType.PopupGoToReview, Play.TopPopup);
        Play.Do("click ReviewButton");
        Assert.True(player.IsAlreadyReview());
        // The review button records the review and opens the store page; the result popup is on
        // top again afterwards.
        Assert.Contains("play.google.com", Application.openedUrls.Last());
        Assert.Equal(PopupType.PopupGameResult, Play.TopPopup);
    }

    [Fact]
    public void BackKeyOrExitReturnsToTheLobby()
    {
        Play.Start();
        Play.Do("click PlayButton");
        Play.Do("wait 2");
        // The back key from the game returns to the lobby after the scene load.
        Play.Do("back");
        Play.Do("wait 2");
        Assert.Equal("Lobby", SceneManager.activeScene);
        Player.Start();
        Play.Do("wait 8");
        // After a missed tile, giving up and then exiting also returns to the lobby.
        Play.Do("click GiveUpButton");
        Play.Do("wait 1");
        Play.Do("click ExitButton");
        Play.Do("wait 2");
        Assert.Equal("Lobby", SceneManager.activeScene);
    }
}
