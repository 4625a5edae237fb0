// Stand-in for the Control Freak 2 touch controls (CF2Input, CFCursor), a store asset: the host sets
// the buttons held, the axes and the clicks, and the scripts read them.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> held = new HashSet<string>();
        /// <summary>A click this frame at mousePosition; the player loop clears it.</summary>
        public static bool clicked;
        public static Vector3 mousePosition;

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
    }

    public static class CFCursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}
