// Stand-in for Unity's UnityEngine.Input (the engine is not on this machine): keyboard keys come from the
// host's typed commands (`key KEY`); a key pressed is down for one frame. No touches, no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Return, Escape, Backspace, Tab, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();

        /// <summary>The host presses a key: it reads as down during the next frame and is up after it.</summary>
        public static void HostKey(KeyCode k) { downFrame[k] = Time.frameCount + 1; }
        internal static void Reset() { downFrame.Clear(); }

        static bool DownNow(KeyCode k) => downFrame.TryGetValue(k, out int f) && f == Time.frameCount;
        public static bool GetKeyDown(KeyCode k) => DownNow(k);
        public static bool anyKeyDown { get { foreach (var f in downFrame.Values) if (f == Time.frameCount) return true; return false; } }
        public static bool GetButtonDown(string b) => b == "Submit" ? GetKeyDown(KeyCode.Return) : b == "Cancel" && GetKeyDown(KeyCode.Escape);
        public static bool GetButtonUp(string b) => false;
        public static bool GetButton(string b) => GetButtonDown(b);
        public static float GetAxis(string axis) => 0;
        public static bool GetMouseButtonUp(int b) => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
    }
}
