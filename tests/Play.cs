using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine, empty PlayerPrefs and the menu scene, and plays typed commands.</summary>
public abstract class Play
{
    protected Play(int level = 0)
    {
        Host.Reset();
        Scenes.Register();
        Host.Load(level);
        Host.Step();
    }

    protected string Do(params string[] lines)
    {
        var o = new StringWriter();
        foreach (var line in lines) Commands.Execute(line, o);
        return o.ToString();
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
        Do("click Button_play", "click Map_" + (map + 1), "click Mode_" + mode, "wait 0.1");
    }
}
