/*
 * Creates scene objects for the scene builders. Go makes a plain object and Ui makes one whose
 * transform is a RectTransform; each can take a parent and is placed at a local x, y with z 0.
 * Label, Img and Btn build on Ui, so every button also carries an Image with a new Sprite named
 * after the object. Each helper returns what it made, and Off deactivates its argument and returns
 * it, so calls can nest inline.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>What the editor does when a scene is made: objects, their components and inspector values, placeholder art.</summary>
public static class Build
{
    public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        var t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }
    public static Image Img(string name, Transform parent, float x = 0, float y = 0)
    {
        var i = Ui(name, parent, x, y).AddComponent<Image>();
        i.sprite = new Sprite(name);
        return i;
    }
    public static Button Btn(string name, Transform parent, UnityAction click, float x = 0, float y = 0)
    {
        var b = Img(name, parent, x, y).gameObject.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        return b;
    }
    public static Sprite[] Sprites(string name, int count)
    {
        var s = new Sprite[count];
        // Sprite names run name_0 to name_(count-1), and a count of 0 gives an empty array.
        for (int i = 0; i < count; i++) s[i] = new Sprite(name + "_" + i);
        return s;
    }
    public static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }
    public static GameObject Off(GameObject g) { g.SetActive(false); return g; }
}
