using UnityEngine;

/// <summary>"scene 1" to "scene 4": one layout, season and level picked by the menu's statics.</summary>
public static class level_scene
{
    public static void build()
    {
    }
}
