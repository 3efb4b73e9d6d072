// The start: a console program doing the engine's part and no more. It loads the Title scene,
// runs frames, and passes the commands read from standard input to the game; `show` prints what
// is on screen. The scenes' objects are set up from Scenes/<name>.json (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
    /// <summary>
    /// Printed once at start and again after every command the loop rejects.
    /// </summary>
    const string Help = "commands: show | click <name>[#n] | tap <row> <lane> | hold <row> <lane> | release | wait <seconds> | frames <n> | back | pause | resume";
    /// <summary>
    /// Tiles pressed by `hold` and not yet lifted; `release` lifts them all and empties the list.
    /// </summary>
    static readonly List<GameObject> held = new List<GameObject>();

    static void Main(string[] args)
    {
        // The optional first argument is a SystemLanguage name, case ignored, so "korean" selects
        // SystemLanguage.Korean. A name outside the enum throws ArgumentException here, before the
        // command loop and its catch.
        if (args.Length > 0)
            Application.systemLanguage = Enum.Parse<SystemLanguage>(args[0], true);
        WWW.server = LogServer.Start();
        SceneManager.LoadScene("Title");
        Console.WriteLine(Help);

        string line;
        // The quit flag is checked before each read, so a command that quits the game ends the
        // loop; end of input (ReadLine giving null) ends it too.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // With piped input nothing is echoed by the console, so each command is printed before
            // its output to keep the transcript readable.
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, so command scripts can hold their
            // own comments.
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            // Only these kinds are reported and the loop goes on. Bad numbers give
            // FormatException, a command missing its argument gives IndexOutOfRangeException
            // (words[1] of a one-word line), unknown names and commands give ArgumentException,
            // and a missing board gives InvalidOperationException. Any other exception leaves
            // Main.
            try { Do(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException || e is ArgumentException)
            {
                Console.WriteLine("? " + e.Message + "\n" + Help);
            }
            Engine.errors.Clear();
        }
    }

    internal static void Do(string[] words)
    {
        // Commands that feed input to the game (click, tap, hold, release, back) break out to the
        // single Frame call below so the input is handled. show, wait, frames, pause and resume
        // return and add no frame.
        switch (words[0])
        {
            case "show": Show(); return;
            // Parsed with the invariant culture, so "0.5" is half a second on any system locale.
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
            // Runs n frames of one frame time each; zero or a negative count runs none.
            case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Frame(); return;
            case "click": Pointer.Click(Find(words[1])); break;
            case "tap": Touch(int.Parse(words[1]), int.Parse(words[2]), true); break;
            case "hold": Touch(int.Parse(words[1]), int.Parse(words[2]), false); break;
            case "release":
                foreach (var target in held) Pointer.Up(target);
                held.Clear();
                break;
            // PopupManager.Update reads this key on the frame that follows. It closes the top
            // popup if that popup allows it, or with no popup open in the lobby it asks whether to
            // quit.
            case "back": Input.PressKey(KeyCode.Escape); break;
            case "pause": Engine.Pause(true); return;
            case "resume": Engine.Pause(false); return;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        Frame();
    }

    /// <summary>
    /// One frame lasts 1/targetFrameRate seconds, so at 60 frames per second each step is about
    /// 0.0167 s.
    /// </summary>
    static void Frame() => Engine.Step(1f / Application.targetFrameRate);

    /// <summary>The active objects in drawing order, leaving out the board, whose tiles go by row and lane.</summary>
    static IEnumerable<(GameObject obj, int depth)> Visible(GameObject g, int depth)
    {
        // Returning here drops the whole subtree. Inactive objects hide their children, and the
        // board's tiles are listed by Show under their own heading.
        if (!g.activeInHierarchy || g.GetComponent<GameBoardManager>())
            yield break;
        // Only shown objects deepen the indent, so unlabelled containers between them add no
        // level.
        bool shown = Clickable(g) || Label(g) != null || g.GetComponent<Popup>() || g.GetComponent<LobbySongButton>() || g.GetComponent<TileSelectButton>();
        if (shown)
            yield return (g, depth);
        foreach (Transform child in g.transform)
            foreach (var item in Visible(child.gameObject, shown ? depth + 1 : depth))
                yield return item;
    }

    /// <summary>
    /// OrderBy is stable: roots whose keep is false come first in their stored order, then those
    /// whose keep is true. Roots come before their children, so the list runs in drawing order.
    /// </summary>
    static IEnumerable<(GameObject obj, int depth)> OnScreen() =>
        Engine.objects.Where(g => g.transform.parent == null).OrderBy(g => g.keep).ToList().SelectMany(g => Visible(g, 0));

    /// <summary>What a finger can reach: with a popup open, the back block and what is drawn over it.</summary>
    static List<GameObject> Reachable(List<(GameObject obj, int depth)> screen)
    {
        // The list runs in drawing order, and the back block sits just under the top popup, so
        // everything before it is covered. With no popup the block is inactive and left out of the
        // list. FindIndex then gives -1, Math.Max turns it into 0, and every clickable object is
        // reachable.
        var objects = screen.Select(s => s.obj).ToList();
        int block = objects.FindIndex(g => g.GetComponent<BackBlocking>());
        return objects.Skip(Math.Max(block, 0)).Where(Clickable).ToList();
    }

    /// <summary>
    /// GetComponent with the interface type finds any component that implements
    /// IPointerDownHandler, such as a tile, as well as any Selectable like a Button or Toggle.
    /// </summary>
    static bool Clickable(GameObject g) => g.GetComponent<Selectable>() || g.GetComponent<IPointerDownHandler>() != null;

    static string Label(GameObject g)
    {
        var text = g.GetComponent<Text>();
        // A Text with an empty string counts as having no label.
        return text && !string.IsNullOrEmpty(text.text) ? text.text : null;
    }

    /// <summary>Names a clickable object as `show` prints it: the n-th of its name is name#n.</summary>
    static string Key(GameObject g, List<GameObject> clickables)
    {
        // n is the 1-based place of g among the reachable objects sharing its name. Three "Play"
        // buttons become Play, Play#2 and Play#3. An object not in the list gets -1 + 1 = 0 and
        // keeps the bare name.
        int n = clickables.Where(c => Name(c) == Name(g)).ToList().IndexOf(g) + 1;
        return n > 1 ? Name(g) + "#" + n : Name(g);
    }

    /// <summary>
    /// Instantiated prefabs print under the prefab's name.
    /// </summary>
    static string Name(GameObject g) => g.name.Replace("(Clone)", "");

    static GameObject Find(string key)
    {
        // Only reachable objects are searched, so a button under an open popup cannot be clicked
        // by name.
        var clickables = Reachable(OnScreen().ToList());
        return clickables.FirstOrDefault(g => Key(g, clickables) == key) ?? throw new ArgumentException("nothing to click named " + key);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.activeScene);
        var player = Object.FindObjectOfType<PlayerDataManager>();
        if (player)
            Console.WriteLine("jewels: " + player.GetOwnJewel());
        var game = Object.FindObjectOfType<GameManager>();
        if (game)
            Console.WriteLine("score: " + game.currentScore + "  tier: " + game.currentTier + (game.isPlaying ? "  playing" : ""));

        var screen = OnScreen().ToList();
        // Open popups are joined bottom first, so the one on top comes last.
        var popups = screen.Select(s => s.obj.GetComponent<Popup>()).Where(p => p).Select(p => p.type.ToString()).ToList();
        Console.WriteLine("popups: " + (popups.Count > 0 ? string.Join(" > ", popups) : "none"));
        var clickables = Reachable(screen);
        foreach (var (g, depth) in screen)
        {
            // Reachable objects print in brackets with their click key and state, like [Play#2
            // disabled]. Others print as their name followed by a colon.
            string item = clickables.Contains(g) ? "[" + Key(g, clickables) + State(g) + "]" : Name(g) + ":";
            // The indent is two spaces plus two per depth level.
            Console.WriteLine(new string(' ', 2 + depth * 2) + item + (Label(g) != null ? " " + Label(g) : ""));
        }

        var board = Object.FindObjectOfType<GameBoardManager>();
        if (board && board.gameObject.activeInHierarchy)
        {
            float boardY = ((RectTransform)board.transform).anchoredPosition.y;
            foreach (var tile in board.GetComponentsInChildren<Tile>(false).OrderBy(t => t.row).ThenBy(t => t.col))
            {
                // Gives the tile's offset from the board's origin in tile heights. With the board
                // at y -200, a tile at local y 600 and tiles 200 high, it prints 2.0 rows up.
                float height = (boardY + tile.transform.localPosition.y) / board.GetTileHeight();
                string texts = string.Join(" ", tile.GetComponentsInChildren<Text>(false).Select(t => t.text).Where(t => t != ""));
                Console.WriteLine($"  tile row {tile.row} lane {tile.col}: {tile.GetType().Name} x{tile.length}{(tile.isClearTile ? " cleared" : "")}{(texts != "" ? " " + texts : "")}, {height:0.0} rows up");
            }
        }
    }

    static string State(GameObject g)
    {
        var toggle = g.GetComponent<Toggle>();
        if (toggle)
            return toggle.isOn ? " on" : " off";
        var selectable = g.GetComponent<Selectable>();
        return selectable && !selectable.interactable ? " disabled" : "";
    }

    /// <summary>A finger on the board's cell at a row and lane: the topmost tile there takes it, else the space between the tiles.</summary>
    static void Touch(int row, int lane, bool lift)
    {
        var board = Object.FindObjectOfType<GameBoardManager>() ?? throw new InvalidOperationException("no board on screen");
        // With no mode chosen yet, the current song's Star mode is used; only its lane count
        // matters here.
        var mode = GameManager.Instance.currentMode ?? GameManager.currentSong.song.modeList[ModeType.Star];
        // Lanes split the reference width evenly: 1080 wide with 4 lanes gives 270 per lane.
        float width = UIManager.Instance.referenceResolution.x / mode.line, height = board.GetTileHeight();
        // The centre of the cell in board-local units. Row 1, lane 2 with 270-wide lanes and
        // 200-high rows gives (675, 300).
        var point = new Vector2(width * (lane + 0.5f), height * (row + 0.5f));
        // Each tile's local position is taken as its lower-left corner. The ranges are half-open,
        // so a point on a shared edge hits only one tile. The last match is taken because later
        // children are drawn over earlier ones.
        var tile = board.GetComponentsInChildren<Tile>(false).LastOrDefault(t =>
        {
            Vector2 corner = t.transform.localPosition, size = ((RectTransform)t.transform).sizeDelta;
            return point.x >= corner.x && point.x < corner.x + size.x && point.y >= corner.y && point.y < corner.y + size.y;
        });
        if (tile == null)
        {
            var rect = (RectTransform)board.transform;
            // The touch position is converted to screen pixels: the board offset is added, then
            // scaled by screen width over canvas width. First below throws
            // InvalidOperationException if the board has no TouchSpace button, which the command
            // loop reports.
            Input.touches.Add(new UnityEngine.Touch { position = (point + rect.anchoredPosition) * (Screen.width / RectTransform.canvasSize.x) });
            Pointer.Click(board.GetComponentsInChildren<Button>(false).First(b => b.name == "TouchSpace").gameObject);
            return;
        }
        Pointer.Down(tile.gameObject, point);
        // `tap` presses and lifts at the same point in one frame; `hold` leaves the tile pressed
        // until `release`.
        if (lift)
            Pointer.Up(tile.gameObject, point);
        else
            held.Add(tile.gameObject);
    }
}
