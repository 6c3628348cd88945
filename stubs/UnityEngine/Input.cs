// Stand-in for Unity's UnityEngine.Input (the engine is not on this machine): keyboard keys come from the
// host's typed commands (`key KEY`); a key pressed is down for one frame. No touches, no mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Return, Escape, Backspace, Tab, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        /// <summary>The host presses a key: it reads as down during the next frame and is up after it.</summary>
        public static void HostKey(KeyCode k) { downFrame[k] = Time.frameCount + 1; }
        internal static void Reset() { downFrame.Clear(); held.Clear(); }

        static bool DownNow(KeyCode k) => downFrame.TryGetValue(k, out int f) && f == Time.frameCount;
        public static bool GetKeyDown(KeyCode k) => DownNow(k);
        public static bool GetKey(KeyCode k) => DownNow(k) || held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => downFrame.TryGetValue(k, out int f) && f == Time.frameCount - 1;
        public static bool GetKeyDown(string k) => Enum.TryParse(k, true, out KeyCode c) && GetKeyDown(c);
        public static bool anyKeyDown { get { foreach (var f in downFrame.Values) if (f == Time.frameCount) return true; return false; } }
        public static bool anyKey => anyKeyDown || held.Count > 0;
        public static bool GetButtonDown(string b) => b == "Submit" ? GetKeyDown(KeyCode.Return) : b == "Cancel" && GetKeyDown(KeyCode.Escape);
        public static bool GetButtonUp(string b) => false;
        public static bool GetButton(string b) => GetButtonDown(b);
        public static float GetAxis(string axis) => 0;
        public static float GetAxisRaw(string axis) => 0;
        public static bool GetMouseButtonUp(int b) => false;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetMouseButton(int b) => false;
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int i) => throw new ArgumentOutOfRangeException(nameof(i));
    }
}
