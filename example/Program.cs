/*
 * Reads text commands from standard input and plays them against the host, which stands in for the
 * Unity player. Main resets the host, points PlayerPrefs at the file that follows "--prefs" if one
 * is given, registers the scenes, loads scene 0 and runs one step before it reads any command.
 * Each line goes to Commands.Execute, which splits it into a command, an optional object name and
 * trailing arguments, and then calls the host or the Show printers. When input ends,
 * PlayerPrefs.Save writes out whatever the session changed.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part, what the Unity player does: it registers the scenes, loads "menu" and plays typed commands.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset();
        int p = Array.IndexOf(args, "--prefs");
        // A "--prefs" that is the last argument, with no path after it, is ignored.
        if (p >= 0 && p + 1 < args.Length) Host.UsePrefsFile(args[p + 1]);
        // Scenes must be registered before Host.Load(0) so that index 0 resolves to "menu", the
        // first scene added.
        Scenes.Register();
        Host.Load(0);
        Host.Step();
        string line;
        while ((line = Console.ReadLine()) != null) Commands.Execute(line, Console.Out);
        PlayerPrefs.Save();
    }
}

public static class Scenes
{
    public static void Register()
    {
        Host.AddScene("menu", MenuScene.Make);
        string[] maps = { "map1", "map2", "map3", "Station", "Train" };
        // id is copied on each pass so that each factory keeps its own number, from 0 for map1 to
        // 4 for Train. A lambda that used i would see the shared loop variable, which holds 5 once
        // the loop ends.
        for (int i = 0; i < maps.Length; i++) { int id = i; Host.AddScene(maps[i], () => MapScene.Make(id)); }
        Host.AddScene("Spawner", MapScene.MakeSpawner);
    }
}

public static class Commands
{
    /// <summary>
    /// The invariant culture makes "0.5" parse the same under any locale. Text that is not a number
    /// throws, and nothing in Execute or Main catches it.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
    /// <summary>
    /// Exactly two words give an offset, so "touch Button 10 -5" gives (10, -5). Any other count,
    /// including none, gives the zero vector.
    /// </summary>
    static Vector2 Offset(string[] xy) { return xy.Length == 2 ? new Vector2(F(xy[0]), F(xy[1])) : Vector2.zero; }

    public static void Execute(string line, TextWriter o)
    {
        line = line.Trim();
        // Blank lines and lines starting with "#" are skipped, so a script piped in can carry
        // remarks.
        if (line.Length == 0 || line.StartsWith("#")) return;
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string cmd = w[0], arg = w.Length > 1 ? w[1] : null, rest = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : null;
        GameObject g = null;
        // These four commands take a plain value rather than an object name. A command given no
        // argument at all leaves g null, which lets "show" print the level summary.
        if (arg != null && cmd != "wait" && cmd != "level" && cmd != "axis" && cmd != "key")
        {
            // A name may hold spaces ("Main Camera"): the shortest run of words that names an object.
            for (int n = 1; n < w.Length && g == null; n++)
            {
                // For "touch Main Camera 3 4", n = 1 tries "Main" and n = 2 finds "Main Camera",
                // leaving rest as "3 4".
                g = Host.Find(string.Join(" ", w, 1, n));
                if (g != null) rest = n + 1 < w.Length ? string.Join(" ", w, n + 1, w.Length - n - 1) : null;
            }
            // The message names only the first word, even when the lookup tried longer names.
            if (g == null) { o.WriteLine("No object named " + arg); return; }
        }
        var xy = rest != null ? rest.Split(' ') : new string[0];
        switch (cmd)
        {
            case "click": Host.Tap(g); break;
            case "touch": Host.PointerDown(g, Offset(xy)); Host.Step(); break;
            case "drag": Host.PointerDrag(g, Offset(xy)); Host.Step(); break;
            case "release": Host.PointerUp(g, Offset(xy)); Host.Step(); break;
            case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
            case "axis": Host.Axis(arg, F(rest)); break;
            case "type": Host.EndEdit(g, rest ?? ""); break;
            case "toggle": g.GetComponent<Toggle>().isOn = !g.GetComponent<Toggle>().isOn; Host.Step(); break;
            case "slide": g.GetComponent<Slider>().value = F(rest); Host.Step(); break;
            case "wait": Host.Run(F(arg)); break;
            // A number loads by index ("level 2"); anything else loads by scene name ("level
            // Station").
            case "level": int index; if (int.TryParse(arg, out index)) Host.Load(index); else Host.Load(arg); break;
            // "event Enemy Hit 3" sends Hit with the integer 3, ignoring any words after it. A
            // lone method name is sent with no argument.
            case "event": if (xy.Length > 1) g.SendMessage(xy[0], int.Parse(xy[1])); else g.SendMessage(rest); break;
            case "context": if (!Host.ContextMenu(g, rest)) o.WriteLine("No command " + rest); break;
            // A named object prints the full tree of every object that shares its name, not just
            // the one the lookup found.
            case "show": if (g == null) Show(o); else foreach (var x in Host.FindAll(g.name)) Show(o, x.transform, ""); break;
            default: o.WriteLine("Unknown command: " + cmd); break;
        }
    }

    static void Show(TextWriter o)
    {
        o.WriteLine("Level: " + Application.loadedLevelName);
        foreach (var root in Host.Roots())
            foreach (var t in root.GetComponentsInChildren<Text>())
                if (t.enabled && t.text.Length > 0) o.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
    }

    static void Show(TextWriter o, Transform t, string indent)
    {
        var g = t.gameObject;
        // The cast to Vector2 drops z, so only x and y are printed.
        string s = indent + g.name + (g.activeInHierarchy ? "" : " (inactive)") + " at " + (Vector2)t.position;
        float z = t.eulerAngles.z;
        // The rotation appears only when it is nonzero, rounded to whole degrees.
        if (z != 0) s += " z " + z.ToString("0");
        if (g.GetComponent<Text>() is Text text) s += " \"" + text.text.Replace("\n", " / ") + "\"";
        if (g.GetComponent<Image>() is Image image) s += " fill " + image.fillAmount.ToString("0.00") + " " + image.color + (image.crossFadeAlpha < 1 ? " alpha " + image.crossFadeAlpha.ToString("0.00") : "") + (image.sprite != null ? " sprite " + image.sprite.name : "");
        if (g.GetComponent<Button>() is Button button) s += button.enabled ? " [button]" : " [button off]";
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) s += (sprite.sprite != null ? " sprite " + sprite.sprite.name : "") + (sprite.color != Color.white ? " " + sprite.color : "");
        foreach (var r in g.GetComponents<Renderer>()) if (!r.enabled) s += " " + r.GetType().Name + " off";
        foreach (var b in g.GetComponents<Behaviour>()) if (!b.enabled && !(b is Button)) s += " " + b.GetType().Name + " off";
        if (g.GetComponent<Light2D.LightSprite>() is Light2D.LightSprite light) s += " light " + light.Color;
        if (g.GetComponent<Light2D.LightObstacleSprite>() is Light2D.LightObstacleSprite obstacle) s += " light " + obstacle.Color;
        if (g.GetComponent<Animator>() is Animator animator) foreach (var p in animator.parameters) s += " " + p.Key + "=" + p.Value;
        if (g.GetComponent<InputField>() is InputField field) s += " input \"" + field.text + "\"";
        if (t is RectTransform rect) s += " size " + rect.sizeDelta;
        if (g.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying && audio.clip != null) s += " playing " + audio.clip.name;
        o.WriteLine(s);
        // Each level of children is indented two more spaces than its parent.
        foreach (Transform c in t) Show(o, c, indent + "  ");
    }
}
