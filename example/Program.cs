// The start: builds the scene as the Unity player loads it, then takes typed commands as the
// player's input, one a line, and prints what each frame shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Collects every line the engine writes through Engine.Output; Print drains and clears it
    /// under the same lock, so each line is reported once, under the header of the command whose
    /// frames produced it.
    /// </summary>
    static readonly StringBuilder log = new StringBuilder();
    /// <summary>
    /// When true, Run sleeps out what is left of each fixed step so frames pass at game speed;
    /// --fast clears it so frames run back to back.
    /// </summary>
    static bool realTime = true;
    /// <summary>
    /// The scene builder sets this whenever it builds a scene; Run reads and clears it to add the
    /// one extra frame that a newly loaded scene needs.
    /// </summary>
    static bool loaded;

    /// <summary>
    /// Order matters: prefabs are registered and the builder is installed before LoadScene, and
    /// loaded is cleared after it, so the first Run(1) gives exactly one frame before the "start"
    /// report.
    /// </summary>
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        for (int i = 0; i < args.Length; i++)
        {
            // ++i takes the following argument as the folder, and the loop's own increment then
            // moves past it.
            if (args[i] == "--data") Application.dataPath = UseDataFolder(args[++i]);
            if (args[i] == "--fast") realTime = false;
        }
        // Engine output is buffered rather than written out at once, so Print can place it under
        // its command's header.
        Engine.Output = line => { lock (log) log.AppendLine(line); };
        Scene.RegisterPrefabs();
        Engine.SceneBuilder = () => { Scene.Build(); loaded = true; };
        Engine.LoadScene();
        loaded = false;
        Run(1);
        Print("start");
        string command;
        // The loop ends at end of input, on "quit", or once the engine asks to quit; each of these
        // paths reaches the disconnect below.
        while (!Engine.QuitRequested && (command = Console.ReadLine()) != null)
        {
            command = command.Trim();
            // Blank lines and lines starting with # are skipped without running frames, so a
            // command script can carry its own comments.
            if (command.Length == 0 || command.StartsWith("#")) continue;
            if (command == "quit") break;
            string error = Apply(command);
            // Each usage error in Apply is returned before any frame runs, so a rejected command
            // leaves the game untouched and gets no report.
            if (error != null) { Console.WriteLine("? " + error); continue; }
            Print(command);
        }
        Network.Disconnect();
        return 0;
    }

    /// <summary>A data folder of its own (Config.xml and PlayerPrefs are written there), filled
    /// from the built game's StreamingAssets the first time.</summary>
    static string UseDataFolder(string dir)
    {
        // Files are copied only when the target StreamingAssets folder does not exist yet, so a
        // later run with the same --data folder keeps the Config.xml and PlayerPrefs written there
        // before.
        string target = Path.Combine(dir, "StreamingAssets"), source = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        if (!Directory.Exists(target))
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(target, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
        // The full path is returned, so Application.dataPath is absolute even when a relative
        // folder was given.
        return Path.GetFullPath(dir);
    }

    /// <summary>Feeds one command to the engine and runs its frames; returns an error or null.</summary>
    static string Apply(string command)
    {
        // Splitting on single spaces makes w[0] the command word and rest everything after it; for
        // "field 2 Ann Lee", w is field, 2, Ann, Lee and the text set is "Ann Lee". Doubled spaces
        // give empty words, so "slider  1 0.5" has four words and fails the count check.
        string[] w = command.Split(' ');
        string rest = command.Substring(w[0].Length).Trim();
        int n;
        float f;
        switch (w[0])
        {
            // The pointer hovers over the control for one frame before the click, then two more
            // frames run after it.
            case "click": GUI.Hover(rest); Run(1); GUI.Click(rest); Run(2); break;
            case "hover": GUI.Hover(rest); Run(2); break;
            case "field":
                if (w.Length < 2 || !int.TryParse(w[1], out n)) return "field <n> <text>";
                GUI.SetField(n, rest.Substring(w[1].Length).TrimStart()); Run(2); break;
            case "slider":
                // Numbers are parsed with the invariant culture, so 0.5 is read with a dot
                // whatever the machine's locale.
                if (w.Length != 3 || !int.TryParse(w[1], out n) || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return "slider <n> <value>";
                GUI.SetSlider(n, f); Run(2); break;
            case "press": Input.Press(rest); Run(2); break;
            case "axis":
                // The axis name may contain spaces: the value and frame count are the last two
                // words and the name is everything between them, so "axis Move Forward 1 30" holds
                // Move Forward at 1 for 30 frames.
                if (w.Length < 4 || !float.TryParse(w[w.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out f) || !int.TryParse(w[w.Length - 1], out n)) return "axis <name> <value> <frames>";
                string axis = string.Join(" ", w, 1, w.Length - 3);
                // The axis is set back to 0 with one more frame, so it does not stay held into the
                // next command.
                Input.SetAxis(axis, f); Run(n); Input.SetAxis(axis, 0); Run(1); break;
            case "mouse":
                float x, y;
                if (w.Length != 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return "mouse <x> <y>";
                Input.mousePosition = new Vector3(x, y, 0); Run(1); break;
            // Holding and releasing are separate commands, so the button can stay down across
            // mouse moves made in between.
            case "mousedown": Input.Hold("mouse0"); Run(1); break;
            case "mouseup": Input.Release("mouse0"); Run(1); break;
            case "accident":
                if (AccidentManager.Instance == null) return "no accident manager";
                AccidentManager.Instance.ThrowNewAccidentEvent("example", rest); Run(1); break;
            case "wait":
                if (w.Length != 2 || !int.TryParse(w[1], out n)) return "wait <frames>";
                Run(n); break;
            default: return "unknown command: " + w[0];
        }
        return null;
    }

    /// <summary>
    /// Runs up to the given number of frames, stopping early once the engine asks to quit. With a
    /// fixed step of 0.02 s and a frame that takes 5 ms, realTime sleeps the remaining 15 ms; a
    /// frame slower than the step gets no sleep.
    /// </summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            DateTime start = DateTime.UtcNow;
            Engine.RunFrame();
            // An input that no GUI control took goes into the log, so it shows up in the next
            // printed report.
            if (GUI.Unused != null) Engine.Output("(nothing took: " + GUI.Unused + ")");
            TimeSpan left = TimeSpan.FromSeconds(Time.FixedStep) - (DateTime.UtcNow - start);
            if (realTime && left > TimeSpan.Zero) Thread.Sleep(left);
        }
        // A scene loaded at the end of the last frame has not started yet; one more frame shows it.
        if (loaded) { loaded = false; Run(1); }
    }

    /// <summary>
    /// Writes one report: a header with the command, frame count, game time to two decimals and the
    /// current screen ("-" before a GameManager exists), the log lines since the last report, the
    /// GUI outline, and the world line.
    /// </summary>
    static void Print(string command)
    {
        StringBuilder o = new StringBuilder();
        GameManager gm = GameManager.Instance;
        o.AppendLine("=== " + command + " | frame " + Time.frameCount + " | time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " | screen " + (gm == null ? "-" : gm.ShellPlayback.CurrentGameScreen.ToString()) + " ===");
        string printed;
        lock (log) { printed = log.ToString(); log.Clear(); }
        // Lines are split on \n and a trailing \r is trimmed, since AppendLine may end lines with
        // \r\n; blank lines are dropped and each kept line gets a "| " prefix.
        foreach (string line in printed.Split('\n'))
            if (line.Trim().Length > 0) o.Append("| ").AppendLine(line.TrimEnd('\r'));
        o.Append(GUI.Outline);
        string world = World();
        if (world != null) o.AppendLine(world);
        Console.Write(o.ToString());
        // Flushing makes each report visible at once when the output goes to a pipe rather than a
        // terminal.
        Console.Out.Flush();
    }

    /// <summary>One line for the world: the player's position and heading, the triggers it
    /// stands in, the highlighted object, and the other players' avatars.</summary>
    static string World()
    {
        GameManager gm = GameManager.Instance;
        // Before a GameManager and its player exist there is no world line, and Print leaves it
        // out.
        if (gm == null || gm.Player == null) return null;
        Transform t = gm.Player.transform;
        List<string> inside = new List<string>();
        foreach (Collider c in gm.Player.GetComponent<CharacterController>().touching) inside.Add(c.name);
        string seen = "nothing";
        List<string> others = new List<string>();
        foreach (GameObject go in Engine.SceneObjects())
        {
            InteractiveObject io = go.GetComponent<InteractiveObject>();
            // If more than one object has line of sight, the last one enumerated is the one
            // reported.
            if (io != null && io.LineOfSight) seen = go.name + " (shader " + go.GetComponent<Renderer>().material.shader.name + ")";
            // Objects whose network view is owned elsewhere are listed as others, with their
            // positions.
            if (go.networkView != null && !go.networkView.isMine) others.Add(go.name + " at " + go.transform.position);
        }
        string line = "world: " + t.name + " at " + t.position + " heading " + Mathf.Round(t.eulerAngles.y) + " | in: " + (inside.Count == 0 ? "-" : string.Join(", ", inside)) + " | sees: " + seen
            + " | camera at " + (Camera.main == null ? "-" : Camera.main.transform.position.ToString())
            + (others.Count == 0 ? "" : " | others: " + string.Join(", ", others));
        RaycastHit hit;
        // The mouse part is added only on the Reading screen: a ray from the mouse position names
        // the collider under the pointer, and its texture when it has a renderer.
        if (gm.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.Reading && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            line += " | mouse on: " + hit.collider.name + (hit.collider.GetComponent<Renderer>() == null ? "" : " (texture " + hit.collider.GetComponent<Renderer>().material.mainTexture + ")");
        return line;
    }
}
