/*
 * Builds scene objects in code. world makes a tagged object and sets its position after any
 * parenting, so the position is local to the parent. panel makes a RectTransform object, which
 * show lists as UI. ui, text and button each add one component to a new panel. many calls make
 * with 0 to count-1. prefab returns its argument so calls can nest.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a scene file would hold: objects, UI elements and prefabs, built in code. Art is blank.</summary>
public static class kit
{
    public static GameObject world(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
    {
        var o = new GameObject(name) { tag = tag };
        // SetParent with false keeps local values, and localPosition is set after it, so a child
        // at (0, 0.3, 0) sits 0.3 above its parent.
        if (parent != null) o.transform.SetParent(parent, false);
        o.transform.localPosition = position;
        return o;
    }

    public static GameObject panel(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name, typeof(RectTransform));
        if (parent != null) o.transform.SetParent(parent.transform, false);
        // A panel made with active false is skipped by show, which lists only objects active in
        // the hierarchy.
        o.SetActive(active);
        return o;
    }

    public static T ui<T>(string name, GameObject parent, bool active = true) where T : Component =>
        panel(name, parent, active).AddComponent<T>();

    public static Text text(string name, GameObject parent) => ui<Text>(name, parent);

    public static Button button(string name, GameObject parent) => ui<Button>(name, parent);

    public static T[] many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    public static Collider collider(GameObject o, float radius, bool trigger = false)
    {
        Collider c = o.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    public static GameObject prefab(GameObject o)
    {
        Engine.Prefab(o);
        return o;
    }
}
