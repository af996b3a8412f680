// Stand-in for Unity's engine: Input, fed by the host from typed commands. A pressed button is down
// in one frame, held, and up in the next; axes hold their value until the host clears them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly StringComparer names = StringComparer.OrdinalIgnoreCase;
        static readonly HashSet<string> held = new HashSet<string>(names), down = new HashSet<string>(names), up = new HashSet<string>(names);
        static readonly List<string> toPress = new List<string>(), toRelease = new List<string>(), released = new List<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>(names);

        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: the button goes down in the next frame and up in the one after.</summary>
        public static void Press(string button) { toPress.Add(button); released.Add(button); }
        /// <summary>Host: the button goes down in the next frame and stays held until Release.</summary>
        public static void Hold(string button) { toPress.Add(button); }
        public static void Release(string button) { toRelease.Add(button); }
        public static void SetAxis(string axis, float value) { axes[axis] = value; }

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (string b in toRelease) { held.Remove(b); up.Add(b); }
            toRelease.Clear();
            foreach (string b in toPress) { held.Add(b); down.Add(b); }
            toPress.Clear();
            toRelease.AddRange(released);
            released.Clear();
        }

        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static bool GetMouseButton(int button) { return GetButton("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse" + button); }
    }
}
