// The start of the game: plays Unity's part, running frames of 1/60 s of game time from a timed input script.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's role for the game. Each frame advances the engine, then releases keys and axes
/// whose hold time has passed. Once a second it logs every fighter's state and the shown banners.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 60f;
    public float Clock { get; private set; }
    /// <summary>
    /// Every timestamped log line, in order, kept alongside the output callback.
    /// </summary>
    public readonly List<string> Lines = new List<string>();
    readonly Action<string> output;
    /// <summary>
    /// Each held key or axis with the clock time at which it is released.
    /// </summary>
    readonly List<(KeyCode key, float until)> heldKeys = new List<(KeyCode, float)>();
    readonly List<(string axis, float until)> heldAxes = new List<(string, float)>();
    /// <summary>
    /// The first report falls at 1 s of game time, then one every second.
    /// </summary>
    float nextReport = 1f;

    /// <summary>Starts the game at the given scene, with a repeatable random seed.</summary>
    public Host(string scene = "Menu", Action<string> output = null)
    {
        // With no output given, lines are only collected in Lines.
        this.output = output ?? (_ => { });
        // Time, quit flag, input and random state are static, so each Host resets them to start
        // the same way as any earlier one.
        Time.time = 0f; Time.timeScale = 1f;
        Engine.QuitRequested = false;
        Input.ReleaseAll();
        UnityEngine.Random.InitState(1);
        // Engine log lines go through Write, so they also get the clock stamp.
        Engine.Log = Write;
        Scenes.Register();
        Engine.LoadScene(scene);
    }

    void Write(string line)
    {
        // A clock of 1.5 gives the prefix [1.50].
        line = "[" + Clock.ToString("0.00", CultureInfo.InvariantCulture) + "] " + line;
        Lines.Add(line);
        output(line);
    }

    public bool Quit => Engine.QuitRequested;

    /// <summary>
    /// An unknown name throws KeyNotFoundException; only buttons of the current scene are in the
    /// table.
    /// </summary>
    public void Click(string button) => Scenes.Buttons[button]();

    /// <summary>
    /// With seconds 0 the key is released right after the next frame, so it stays down for exactly
    /// one engine frame.
    /// </summary>
    public void Hold(KeyCode key, float seconds = 0f)
    {
        Input.SetKey(key, true);
        heldKeys.Add((key, Clock + seconds));
    }

    public void Axis(string axis, float value, float seconds)
    {
        Input.SetAxis(axis, value);
        heldAxes.Add((axis, Clock + seconds));
    }

    /// <summary>Runs frames until the clock has advanced by the given seconds or the game quits.</summary>
    public void Run(float seconds)
    {
        // Half a frame of slack absorbs float drift: Run(1) from 0 runs 60 frames, and no 61st
        // runs when sixty added sixtieths land just under 1. A time of 0 or less runs no frame.
        float end = Clock + seconds - FrameTime / 2;
        while (Clock < end && !Quit) Frame();
    }

    void Frame()
    {
        Engine.Frame(FrameTime);
        Clock += FrameTime;
        // The lists are copied because entries are removed while looping.
        foreach (var held in heldKeys.ToArray())
        {
            // The same half-frame slack as in Run, so a hold of 0.5 s ends after 30 frames.
            if (held.until <= Clock + FrameTime / 2) { Input.SetKey(held.key, false); heldKeys.Remove(held); }
        }
        foreach (var held in heldAxes.ToArray())
        {
            if (held.until <= Clock + FrameTime / 2) { Input.SetAxis(held.axis, 0f); heldAxes.Remove(held); }
        }
        if (Clock + FrameTime / 2 >= nextReport)
        {
            // Adding 1 instead of jumping to the clock keeps reports on whole seconds.
            nextReport += 1f;
            foreach (Player p in Scenes.Fighters) Write(Report(p));
            List<GameObject> showing = Scenes.Banners.FindAll(b => b && b.activeInHierarchy);
            if (showing.Count > 0) Write("showing " + string.Join(", ", showing.ConvertAll(b => b.name)));
        }
    }

    public static string Report(Player p)
    {
        // A destroyed fighter compares as false through Unity's object test and prints gone.
        if (!p) return "gone";
        PlayerUI ui = p.GetComponent<PlayerUI>();
        return string.Format(CultureInfo.InvariantCulture, "{0} {1} at {2} lives {3} health {4} ult {5} crystals {6} power {7} armour {8}",
            p.name, p.gameObject.activeSelf ? "active" : "out", p.transform.position, p.playerLife, ui.health, ui.currentUltValue,
            p.GetComponent<PlayerPowerAttack>().powerCrystalCount, string.IsNullOrEmpty(p.powerUpName) ? "-" : p.powerUpName, p.isKnockArmourActive ? "on" : "off");
    }

    /// <summary>Plays an input script: one event a line, TIME VERB ARGS, # starts a comment.</summary>
    public void Play(IEnumerable<string> script)
    {
        var events = new List<(float time, string[] words)>();
        foreach (string raw in script)
        {
            // Everything from the first # on is dropped; blank lines are skipped.
            string line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Times use the invariant culture, so 1.5 parses the same everywhere; a bad time
            // throws.
            events.Add((float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray()));
        }
        // OrderBy is stable, so events with the same time keep their script order. An event
        // already past runs no frames and fires at once.
        foreach (var e in events.OrderBy(e => e.time))
        {
            Run(e.time - Clock);
            if (Quit) return;
            string[] w = e.words;
            // A missing number reads as 0, so key Space alone gives a one-frame press.
            float Number(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0f;
            switch (w[0])
            {
                // The name must be a KeyCode member, such as key Space 0.5.
                case "key": Hold(Enum.Parse<KeyCode>(w[1]), Number(2)); break;
                case "button": Input.PressButton(w[1]); break;
                case "axis": Axis(w[1], Number(2), Number(3)); break;
                case "click": Click(w[1]); break;
                // Stops playback; later events are ignored.
                case "end": return;
                default: throw new FormatException("Unknown verb in the input script: " + w[0]);
            }
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCRIPT");
            // Exit code 2 marks wrong usage; a played script returns 0.
            return 2;
        }
        new Host("Menu", Console.WriteLine).Play(File.ReadAllLines(args[0]));
        return 0;
    }
}
