/*
 * Checks rules below the screens by calling the managers directly: puzzle tile pieces, the daily
 * reset and clock check at start, the object pool and the popup stack. `saved` reads the private
 * userData by reflection, so a test can edit the save, store it with SaveData and reload it
 * through Play.Start(keepSave: true).
 */
using System;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class RuleTests
{
    PlayerDataManager player => PlayerDataManager.Instance;
    UserData saved => (UserData)typeof(PlayerDataManager).GetField("userData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);

    [Fact]
    public void PuzzlePiecesGoToTheUnfinishedPuzzleTileUntilItUnlocks()
    {
        Play.Start();
        var puzzle = GameDataManager.Instance.tiles[3];
        // Tile 3 is the unfinished puzzle tile, so random pieces go to it.
        Assert.Equal(3, player.GetRandomTilePiece());
        // One piece short of the price leaves the tile locked.
        player.GetReward(new RewardInfo(RewardType.TilePiece, puzzle.price - 1, 3), EarnedBy.GameReward);
        Assert.False(player.IsUnLockedTile(puzzle));
        Assert.Equal(3, player.GetRandomTilePiece());
        player.GetReward(new RewardInfo(RewardType.TilePiece, 1, 3), EarnedBy.GameReward);
        Assert.True(player.IsUnLockedTile(puzzle));
        Assert.Equal(PopupType.PopupTileGet, Play.TopPopup);
        // Once the puzzle is unlocked no puzzle tile is left, so -1 comes back.
        Assert.Equal(-1, player.GetRandomTilePiece());
    }

    [Fact]
    public void ANewDayResetsTheAdCountAndAClockGoneBackKeepsTheLastConnect()
    {
        Play.Start();
        saved.DailyAdCount = 10;
        // A last connect from yesterday means a new day on reload, so the ad count of 10 is reset.
        saved.LastConnectTime = DateTime.Now.AddDays(-1);
        player.SaveData();
        Play.Start(keepSave: true);
        Assert.True(player.CanViewPopupRewardAd());
        Assert.Contains(FB.events, e => e.name == "DAILY_PLAYER_STATUS");

        DateTime ahead = DateTime.Now.AddHours(2);
        saved.DailyAdCount = 10;
        // A last connect two hours in the future keeps the count at 10 and is stored unchanged.
        saved.LastConnectTime = ahead;
        player.SaveData();
        Play.Start(keepSave: true);
        Assert.False(player.CanViewPopupRewardAd());
        // Compared as strings, so fractions of a second are ignored.
        Assert.Equal(ahead.ToString(), saved.LastConnectTime.ToString());
    }

    [Fact]
    public void ThePoolHandsBackWhatWasReturned()
    {
        Play.Start();
        var pool = ObjectGenerator.Instance;
        var prefab = Resources.Load<GameObject>("Prefabs/Tiles/TileNormal");
        var parent = new GameObject("Board").transform;
        GameObject tile = pool.GenerateObject(prefab, parent);
        // A returned object is deactivated and moved under the pool.
        pool.UnActiveObject(tile);
        Assert.False(tile.activeSelf);
        Assert.Equal(pool.transform, tile.transform.parent);
        // The next request hands the same object back, active and under the new parent; with the
        // pool empty again, the request after that builds a new one.
        Assert.Same(tile, pool.GenerateObject(prefab, parent));
        Assert.True(tile.activeSelf);
        Assert.Equal(parent, tile.transform.parent);
        Assert.NotSame(tile, pool.GenerateObject(prefab, parent));
    }

    [Fact]
    public void PopupsStackAndCloseFromTheTop()
    {
        Play.Start();
        Play.Do("click TileSelect");
        var warning = PopupManager.Instance.Open(PopupType.PopupWarning);
        // Opening a popup that is already open returns the same instance.
        Assert.Same(warning, PopupManager.Instance.Open(PopupType.PopupWarning));
        // A button covered by the warning cannot be clicked; Play.Do throws instead.
        Assert.Throws<System.ArgumentException>(() => Play.Do("click TileSelectButton#3"));
        Play.Do("click BackBlocking");
        Assert.Equal(PopupType.PopupTileSelect, Play.TopPopup);
        Play.Do("click TileSelectButton#3");
        Assert.Equal(PopupType.PopupWarning, Play.TopPopup);

        Play.Do("back");
        Play.Do("back");
        Player.Start();
        Play.Do("wait 8");
        // The game-over popup stays on top through both the back key and the blocking layer.
        Play.Do("back");
        Play.Do("click BackBlocking");
        Assert.Equal(PopupType.PopupGameOver, Play.TopPopup);
    }
}
