using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine, empty PlayerPrefs and the menu scene, and plays typed commands.</summary>
public abstract class Play : System.IDisposable
{
    protected Play(int level = 0)
    {
        Host.Reset();
        Scenes.Register();
        Host.Load(level);
        Host.Step();
    }

    /// <summary>No script threw and no message went unreceived.</summary>
    public void Dispose() { Assert.Empty(Host.errors); }

    protected string Do(params string[] lines)
    {
        var o = new StringWriter();
        foreach (var line in lines) Commands.Execute(line, o);
        return o.ToString();
    }

    static readonly string[] Floats = { "zMode2Medicine", "zMode2Damage", "zMode4HP", "zMode5HP", "Mode6HP", "zMode7Time", "protection_player" };

    /// <summary>A map loaded with `level` after the menu saved a mode: the prefs it would have saved.</summary>
    protected static void Map(string level, params (string key, float value)[] prefs)
    {
        PlayerPrefs.SetInt("hp_player", 100);
        PlayerPrefs.SetInt("move_speed_player", 500);
        foreach (var p in prefs)
            if (System.Array.IndexOf(Floats, p.key) >= 0) PlayerPrefs.SetFloat(p.key, p.value);
            else PlayerPrefs.SetInt(p.key, (int)p.value);
        Host.Load(level);
        Host.Step();
    }

    protected static GameObject Zombie(float x, float y)
    {
        return Object.Instantiate(Spawn.BaseZombieTypes[0], new Vector3(x, y, 0), Quaternion.identity);
    }

    protected static GameObject Obj(string name) { return Host.Find(name); }
    protected static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
    protected static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    protected static PlayerControl Player { get { return Get<PlayerControl>("Player"); } }
    protected static ZombieSpawn Spawn { get { return Get<ZombieSpawn>("Main Camera"); } }

    /// <summary>From the menu: a map card, then a mode card, as a player does.</summary>
    protected void Launch(int map, string mode)
    {
        for (int i = 0; i < 9; i++) if (!PlayerPrefs.HasKey("stars_level_" + map + i)) PlayerPrefs.SetInt("stars_level_" + map + i, 1);
        Do("click Button_play", "click Map_" + (map + 1), "click Mode_" + mode, "wait 0.1");
    }
}
