/*
 * Runs the game headless from a script of text commands. Main opens the prefs file, builds the
 * scene once, then feeds each remaining line to Driver.Execute and prints a "> " echo followed by
 * whatever the command answers. Driver turns paths into canvas objects, refuses actions on objects
 * that are missing, hidden, disabled or off screen, and sends them the pointer events and clicks a
 * finger would. Its one piece of shared state, pressed, links a "press PATH" to the next
 * "release". Look describes the UI tree, world, music and sounds in one text block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then reads one command a line from standard input (wait, tap,
/// press, release, look; # starts a comment) and prints the game's log. The prefs file is saved
/// at the end of input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The prefs path is the first argument, or playerprefs.txt in the working directory. It is
        // opened before Scene.Build so prefs are available from the first object created.
        PlayerPrefs.Open(args.Length > 0 ? args[0] : "playerprefs.txt");
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines, and lines whose first non-space character is #, are dropped with no
            // echo. A # later in a line is cut off by Execute instead.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            // The echo is trimmed, so every block of output in the log follows the command that
            // produced it.
            Console.WriteLine("> " + line.Trim());
            var output = Driver.Execute(line);
            // An empty answer prints nothing, so a successful wait, tap, press or release leaves
            // only its echo line.
            if (output.Length > 0) Console.WriteLine(output);
        }
        // Saving happens once, only after standard input ends, so prefs changed by the commands
        // reach the file at that point.
        PlayerPrefs.Save();
    }
}

/// <summary>Carries out the start's commands on the scene that Scene.Build made.</summary>
public static class Driver
{
    /// <summary>
    /// The object that the last "press PATH" went down on. Release sends it PointerUp. It is null
    /// after a coordinate press or after a release.
    /// </summary>
    static Transform pressed;

    /// <summary>Runs one command; answers what it prints (a refusal, or what look sees), else "".</summary>
    public static string Execute(string line)
    {
        var hash = line.IndexOf('#');
        // Text after # is removed first. Splitting on (char[])null breaks on any whitespace, and
        // RemoveEmptyEntries swallows runs of it, so "wait  0.5 # go" gives ["wait", "0.5"].
        var words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        float x, y;
        switch (words[0])
        {
            case "wait":
                // The invariant culture makes "0.5" parse the same under any locale. Any other
                // shape returns the usage text and runs no time.
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) return "usage: wait SECONDS";
                Engine.Run(x);
                return "";
            case "tap":
            case "press":
                // "press X Y" with two numbers presses raw screen coordinates. Any other press
                // falls through to the PATH form: "press 10 abc" fails the parse, has three words,
                // and gets the usage text.
                if (words[0] == "press" && words.Length == 3
                    && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    // Clearing pressed keeps a later release from sending PointerUp to the object
                    // of an earlier PATH press.
                    pressed = null;
                    Input.SimulatePress(new Vector3(x, y, 0));
                    return "";
                }
                // Only press gets the coordinate alternative in its usage text.
                if (words.Length != 2) return "usage: " + words[0] + " PATH" + (words[0] == "press" ? " | press X Y" : "");
                return words[0] == "tap" ? Tap(words[1]) : Press(words[1]);
            case "release":
                // The simulated press always ends, even if nothing was pressed, and only then does
                // the remembered object get PointerUp.
                Input.SimulateRelease();
                if (pressed != null) Pointer(pressed, EventTriggerType.PointerUp);
                pressed = null;
                return "";
            case "look":
                return Look();
            default:
                return "unknown command: " + words[0];
        }
    }

    /// <summary>Walks the path from the canvas; NAME[i] picks the i-th child of that name.</summary>
    static Transform Resolve(string path)
    {
        // Paths start below the canvas, so the first part names a canvas child, as in
        // "MainPanel/PlayBtn".
        var t = Scene.Canvas;
        foreach (var part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int open = part.IndexOf('[');
            // open > 0 needs a name before the bracket. A part like "[1]", or one without a
            // closing "]", is matched as a literal name.
            if (open > 0 && part.EndsWith("]"))
            {
                name = part.Substring(0, open);
                // For "Item[2]", open is 4 and the length is 7, so Substring(5, 1) is "2". An
                // index that is not a number fails the whole path.
                if (!int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) return null;
            }
            Transform next = null;
            for (int i = 0; i < t.childCount && next == null; i++)
                if (t.GetChild(i).name == name && index-- == 0) next = t.GetChild(i);
            // One missing step makes the whole path null, and Refusal reports that as no object.
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    /// <summary>
    /// Checks run in order: the object exists, is active in the hierarchy, has its Button component
    /// enabled (the component flag, not interactable), and has a screen point inside the screen.
    /// The first failing check names the reason. Null lets the action go ahead.
    /// </summary>
    static string Refusal(Transform t, string path)
    {
        if (t == null) return "refused: no object at " + path;
        if (!t.gameObject.activeInHierarchy) return "refused: " + path + " is inactive";
        var button = t.GetComponent<Button>();
        if (button != null && !button.enabled) return "refused: the button at " + path + " is disabled";
        // ScreenPoint only sums local offsets, so any object whose panel is pushed past a screen
        // edge by its x offset is refused here.
        if (!OnScreen(ScreenPoint(t))) return "refused: " + path + " is off the screen";
        return null;
    }

    /// <summary>
    /// Every EventTrigger entry of the given type is invoked with a fresh BaseEventData. An object
    /// without an EventTrigger silently gets nothing.
    /// </summary>
    static void Pointer(Transform t, EventTriggerType type)
    {
        var trigger = t.GetComponent<EventTrigger>();
        if (trigger == null) return;
        foreach (var entry in trigger.triggers)
            if (entry.eventID == type) entry.callback.Invoke(new BaseEventData());
    }

    /// <summary>
    /// A tap sends PointerDown, then PointerUp, then onClick, so any pressed visuals wired to the
    /// trigger run before the click handler.
    /// </summary>
    static string Tap(string path)
    {
        var t = Resolve(path);
        var refusal = Refusal(t, path);
        if (refusal != null) return refusal;
        Pointer(t, EventTriggerType.PointerDown);
        Pointer(t, EventTriggerType.PointerUp);
        var button = t.GetComponent<Button>();
        if (button != null) button.onClick.Invoke();
        return "";
    }

    /// <summary>
    /// Unlike Tap, this sends only PointerDown and never invokes onClick. It also remembers the
    /// object for release and holds the simulated input at the object's screen point.
    /// </summary>
    static string Press(string path)
    {
        var t = Resolve(path);
        var refusal = Refusal(t, path);
        if (refusal != null) return refusal;
        pressed = t;
        Pointer(t, EventTriggerType.PointerDown);
        Input.SimulatePress(ScreenPoint(t));
        return "";
    }

    /// <summary>The sum of the local positions up to the canvas root, from the screen's centre.</summary>
    public static Vector3 ScreenPoint(Transform t)
    {
        // The walk starts at the screen centre because canvas children are placed as offsets from
        // it. On a 720x1280 screen, PlayBtn at (0, -300) under MainPanel at (1000, 0) lands at
        // (1360, 340). The canvas's own offset, rotation and scale are not counted.
        var p = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        for (; t != null && t != Scene.Canvas; t = t.parent) p += t.localPosition;
        return p;
    }

    /// <summary>
    /// The edges count as on screen.
    /// </summary>
    static bool OnScreen(Vector3 p) { return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height; }

    /// <summary>
    /// At most two decimals with trailing zeros dropped, in the invariant culture, e.g. "(1.5, 2)".
    /// </summary>
    static string Xy(Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", p.x, p.y); }

    /// <summary>
    /// Path is empty only for the canvas itself, which is never listed. An inactive object hides
    /// its whole subtree. An off-screen object is not listed, but its children are still visited,
    /// since their own offsets may bring them back on screen.
    /// </summary>
    static void LookUI(Transform t, string path, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (path.Length > 0 && OnScreen(ScreenPoint(t)))
        {
            var text = t.GetComponent<Text>();
            // A text shows only if it is enabled, non-empty and not fully transparent.
            if (text != null && text.enabled && text.text.Length > 0 && text.color.a > 0) sb.AppendLine("text " + path + " \"" + text.text + "\"");
            var button = t.GetComponent<Button>();
            if (button != null) sb.AppendLine("button " + path + (button.enabled ? "" : " (disabled)"));
        }
        // The first pass counts names, so that only repeated names get an index. Children "Item",
        // "Item" and "BG" list as Item[0], Item[1] and BG, which is the same syntax Resolve
        // accepts.
        var total = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
            total[t.GetChild(i).name] = total.GetValueOrDefault(t.GetChild(i).name) + 1;
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            int n = seen.GetValueOrDefault(child.name);
            seen[child.name] = n + 1;
            var name = total[child.name] > 1 ? child.name + "[" + n + "]" : child.name;
            // Children extend the parent's path with "/", so every listed path can be fed back to
            // tap or press.
            LookUI(child, path.Length == 0 ? name : path + "/" + name, sb);
        }
    }

    /// <summary>What the screen shows: texts and buttons, the player, the pads near it, the aim head, music and sounds.</summary>
    static string Look()
    {
        var sb = new StringBuilder();
        LookUI(Scene.Canvas, "", sb);
        var cam = Camera.main;
        var player = PlayerCtrl.Instance;
        var at = player.transform.position;
        // A player whose sprite is disabled is labelled as in the water.
        sb.AppendLine("player " + Xy(at) + " screen " + Xy(cam.WorldToScreenPoint(at)) + " " + player.state + (player.sprite.enabled ? "" : " (in the water)"));
        var map = MapManger.Instance.transform;
        if (map.gameObject.activeInHierarchy)
            for (int i = 0; i < map.childCount; i++)
            {
                var post = map.GetChild(i).GetComponent<PostBase>();
                // Only map children carrying a PostBase are listed, and only those from 4 units
                // below to 12 units above the player's y.
                if (post == null || post.transform.position.y < at.y - 4 || post.transform.position.y > at.y + 12) continue;
                var p = post.sprite.transform.position;
                // Rafts also show their moveDirction.
                var kind = post is PostRaft raft ? post.type + " " + raft.moveDirction : post.type.ToString();
                sb.AppendLine("pad " + kind + " " + Xy(p) + " screen " + Xy(cam.WorldToScreenPoint(p)) + (post.sprite.enabled ? "" : " (broken)"));
            }
        var head = GuideLine.Instance.headImg;
        // The head is listed only while its alpha is above zero. Scene.Build starts it at zero.
        if (head.color.a > 0) sb.AppendLine("aim head " + Xy(head.transform.position) + " screen " + Xy(cam.WorldToScreenPoint(head.transform.position)));
        foreach (var music in new[] { SoundMgr.Instance.bgMusic1, SoundMgr.Instance.bgMusic2 })
            if (music.isPlaying && music.clip != null && music.volume > 0)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "music {0} (volume {1:0.##})", music.clip.name.Substring(music.clip.name.LastIndexOf('/') + 1), music.volume));
        if (AudioSource.Played.Count > 0) sb.AppendLine("sounds " + string.Join(", ", AudioSource.Played.ConvertAll(n => n.Substring(n.LastIndexOf('/') + 1))));
        // The list is cleared on every look, so "sounds" names only what played since the previous
        // look.
        AudioSource.Played.Clear();
        // TrimEnd drops the last newline, so Main prints no blank line, and an empty view prints
        // nothing at all.
        return sb.ToString().TrimEnd();
    }
}
