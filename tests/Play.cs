using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh as the host does, and passes it the host's commands.</summary>
static class Play
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "tests-prefs-" + System.Environment.ProcessId + ".json");

    static Play()
    {
        WWW.server = LogServer.Start();
        PlayerPrefs.path = prefs;
    }

    /// <summary>A new start of the player: with keepSave the last saved progress is loaded.</summary>
    public static void Start(bool keepSave = false, SystemLanguage language = SystemLanguage.English)
    {
        typeof(SceneClass).GetField("isLoadedFirstObject", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Engine.Reset();
        GameManager.currentSong = null;
        LobbyManager.showTileSelectNotice = false;
        AudioSource.played.Clear();
        Facebook.Unity.FB.events.Clear();
        if (!keepSave) File.Delete(prefs);
        Application.systemLanguage = language;
        Random.InitState(1);
        SceneManager.LoadScene("Title");
        Engine.Run(4);
    }

    /// <summary>Runs one command of the host (see README), e.g. "click PlayButton" or "tap 1 0".</summary>
    public static void Do(string line)
    {
        Program.Do(line.Split(' '));
        Assert.Empty(Engine.errors);
    }

    /// <summary>The song ids the lobby's list shows, top to bottom.</summary>
    public static int[] SongsListed() => Object.FindObjectOfType<SongListScroll>().GetComponentsInChildren<LobbySongButton>(false)
        .OrderByDescending(b => ((RectTransform)b.transform).anchoredPosition.y)
        .Select(b => ((SongData)typeof(LobbySongButton).GetField("songData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b)).id).ToArray();

    public static PopupType? TopPopup => PopupManager.Instance.GetCurrentPopup()?.type;
}

static class Player
{
    public static Tile Lowest => GameBoardManager.Instance.GetCurrentTiles().FirstOrDefault();

    /// <summary>From the lobby, plays the first song and taps the start tile in the given lane.</summary>
    public static void Start(int lane = 0)
    {
        Play.Do("click PlayButton");
        Play.Do("wait 2");
        Play.Do("tap 1 " + lane);
    }

    /// <summary>Taps, as the host's tap does, the lowest tile still to be played each frame, until done or a popup opens.</summary>
    public static void PlayUntil(System.Func<bool> done = null, float seconds = 120)
    {
        for (int frame = 0; frame < seconds * 60 && Play.TopPopup == null && !(done?.Invoke() ?? false); frame++)
        {
            var tile = Lowest;
            Play.Do(tile != null && GameManager.Instance.isPlaying ? $"tap {tile.row} {tile.col}" : "frames 1");
        }
    }

    public static void TapRestartTile()
    {
        var tile = GameBoardManager.Instance.GetComponentsInChildren<TileReStart>(false).Single();
        Play.Do($"tap {tile.row} {tile.col}");
    }
}
