// Does the engine's part: starts the game at its Menu, runs frames at about 30 a second on the main
// thread, and hands each typed line to the loop, one command a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the stub engine from the console: a reader thread queues typed lines, and the main thread
/// runs a frame about every 33 ms and takes a new line only once no stepped command is pending.
/// </summary>
public static class Program
{
    public const float FRAME = 1 / 30f;
    /// <summary>
    /// Actions that Frame runs one a frame; Draw fills it, and while it holds any, Main takes no
    /// new line, so a stroke ends before the next command starts.
    /// </summary>
    static readonly Queue<System.Action> steps = new Queue<System.Action>();

    public static void Main()
    {
        Scenes.Register();
        // LoadScene only marks Menu as pending; the first Frame builds it at its end.
        SceneManager.LoadScene("Menu");
        var lines = new BlockingCollection<string>();
        // The reader is a background thread, so it never keeps the process alive; "quit" or end of
        // input completes the collection, which lets Main leave its loop once the collection is
        // empty.
        new Thread(() =>
        {
            for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // A wait line sleeps this reader, not the frames: "wait 1.5" holds back the next
                // lines for 1.5 s, about 45 frames, while frames keep running. Invariant culture
                // makes "1.5" parse on any locale.
                if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    Thread.Sleep(TimeSpan.FromSeconds(seconds));
                }
                else lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        while (true)
        {
            Frame();
            Thread.Sleep(33);
            if (steps.Count > 0) continue;
            // TryTake does not block, so frames keep running while nobody types.
            if (lines.TryTake(out var line)) Command(line);
            else if (lines.IsCompleted) break;
        }
    }

    /// <summary>Runs one frame, after the next step of a command that spans frames.</summary>
    public static void Frame()
    {
        // The step runs before Engine.Frame, so the input it sets is seen by that frame's Update.
        if (steps.Count > 0) steps.Dequeue()();
        Engine.Frame(FRAME);
    }

    /// <summary>The active component of that NAME, or of NAME#N the Nth in scene order.</summary>
    public static T Find<T>(string name) where T : Component
    {
        var parts = name.Split('#');
        // The text after # picks the Nth match, counting from 1; a missing or unparsable number
        // gives 1, and "#0" gives no match.
        var n = parts.Length > 1 && int.TryParse(parts[1], out var i) ? i : 1;
        var found = UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.name == parts[0]).ElementAtOrDefault(n - 1);
        if (found == null) Console.WriteLine($"No {typeof(T).Name} {name} here");
        return found;
    }

    /// <summary>A typed command is handled in the next frame, as the engine handles input within a frame.</summary>
    public static void Command(string line) => SynchronizationContext.Current.Post(_ => Run(line), null);

    static void Run(string line)
    {
        // At most three parts, so "type Name hello world" types "hello world"; a blank line leaves
        // words[0] empty and does nothing.
        var words = line.Trim().Split(' ', 3);
        var name = words.Length > 1 ? words[1] : "";
        var rest = words.Length > 2 ? words[2] : "";
        try
        {
            switch (words[0])
            {
                case "type":
                    if (Find<InputField>(name) is InputField field)
                    {
                        field.text = rest;
                        // The listeners of onEndEdit get the same text, as after a user finishes
                        // editing.
                        field.onEndEdit.Invoke(rest);
                    }
                    break;
                case "choose":
                    if (!int.TryParse(rest, out var value)) Console.WriteLine("choose NAME N: N is a number");
                    else if (Find<Dropdown>(name) is Dropdown dropdown) dropdown.value = value;
                    break;
                case "click":
                    if (Find<Button>(name) is Button button && !button.Click()) Console.WriteLine(name + " is not interactable");
                    break;
                case "draw":
                    // The whole line is split again, dropping repeated spaces, so every word after
                    // draw is taken as a point.
                    Draw(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray());
                    break;
                case "look":
                    Look();
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine("Unknown command " + words[0] + ": type, choose, click, draw, look, wait or quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // A failing command is logged and the loop goes on to the next frame.
            UnityEngine.Debug.LogError(e);
        }
    }

    // Presses at the first point, moves through the others two frames apart, and releases at the last.
    static void Draw(string[] points)
    {
        // Each word must be X,Y with two invariant-culture numbers; one bad word, or no words at
        // all, rejects the whole draw before any step is queued.
        var parsed = points.Select(p => p.Split(',')).Select(p => p.Length == 2
            && float.TryParse(p[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
            && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y) ? new Vector3(x, y, 0) : (Vector3?)null).ToList();
        if (parsed.Count == 0 || parsed.Contains(null))
        {
            Console.WriteLine("draw X,Y X,Y ...: screen points");
            return;
        }
        // Example "draw 10,20 30,40 50,60" queues six steps: press at 10,20, move, idle, move,
        // idle, release, so six frames pass before Main takes another line.
        steps.Enqueue(() => (Input.mousePosition, Input.mouseHeld) = (parsed[0].Value, true));
        foreach (var point in parsed.Skip(1))
        {
            steps.Enqueue(() => Input.mousePosition = point.Value);
            // The empty step holds each position for a second frame.
            steps.Enqueue(() => { });
        }
        steps.Enqueue(() => Input.mouseHeld = false);
    }

    static void Look()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        foreach (var c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
        {
            // Only texts, input fields, dropdowns and buttons are shown, in scene order, each
            // under its object's name.
            var shown = c switch
            {
                Text text => text.text,
                InputField field => $"[{field.text}]",
                Dropdown dropdown => $"({dropdown.value})",
                Button button => button.interactable ? "<button>" : "<button, not interactable>",
                _ => null,
            };
            if (shown != null) Console.WriteLine($"  {c.name}: {shown}");
        }
    }
}
