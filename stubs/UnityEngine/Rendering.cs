// Stand-in for Unity's rendering, animation and audio components (the engine is not on this machine):
// nothing draws or plays; the components hold the values the game sets and reads (sprite, colour, flip,
// size, animator parameters, camera size), and a sprite's bounds follow its object's scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }
    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        public static Texture2D whiteTexture => new Texture2D(1, 1) { name = "white" };
    }
    public enum RenderTextureFormat { ARGB32, Default }
    public class RenderTexture : Texture
    {
        public RenderTextureFormat format { get; set; }
        public static RenderTexture GetTemporary(int w, int h, int depth, RenderTextureFormat f) => new RenderTexture { width = w, height = h, format = f };
        public static void ReleaseTemporary(RenderTexture t) { }
    }
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material m, int pass = -1) { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static Shader Find(string n) => new Shader { name = n };
        public static int PropertyToID(string n) { if (!ids.TryGetValue(n, out int i)) ids[n] = i = ids.Count + 1; return i; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m?.shader; if (m != null) foreach (var kv in m.values) values[kv.Key] = kv.Value; }
        public bool HasProperty(string n) => values.ContainsKey(n);
        public void SetFloat(string n, float v) { values[n] = v; }
        public void SetFloat(int id, float v) { values["#" + id] = v; }
        public float GetFloat(string n) => values.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetTexture(string n, Texture t) { values[n] = t; }
        public void SetTexture(int id, Texture t) { values["#" + id] = t; }
        public void SetColor(string n, Color c) { values[n] = c; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D(1, 1);
        public Rect rect => new Rect(0, 0, 100, 100);
        public float pixelsPerUnit => 100;
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite();
    }

    public class Renderer : Component
    {
        bool on = true;
        Material mat;
        public bool enabled { get => on; set => on = value; }
        public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public bool isVisible => on && gameObject.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.Scale(Vector3.one, Abs(transform.lossyScale)));
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(drawMode == SpriteDrawMode.Simple ? (Vector3)Vector2.one : (Vector3)size, Abs(transform.lossyScale)));
    }


    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; }
        public string sortingLayerName { get; set; }
        public bool overrideSorting { get; set; }
    }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; } = true;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;
        public Color backgroundColor { get; set; }
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x / (orthographicSize * aspect) * Screen.width / 2f, Screen.height / 2f + d.y / orthographicSize * Screen.height / 2f, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * orthographicSize * aspect, c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, s.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public class RuntimeAnimatorController : Object { }
    public struct AnimatorStateInfo
    {
        internal int hash;
        public float normalizedTime { get; internal set; }
        public float length => 1;
        public bool IsName(string n) => Animator.StringToHash(n) == hash;
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight => 1;
    }
    public class AnimationClip : Object { public float length { get; set; } = 1; }

    /// <summary>Holds the parameters and the state that the game sets; plays nothing.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public static int StringToHash(string n) => n.GetHashCode();
        public void SetTrigger(string n) { parameters[n] = true; state = n; }
        public void ResetTrigger(string n) { parameters.Remove(n); }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public void SetFloat(string n, float v) { parameters[n] = v; }
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetInteger(string n, int v) { parameters[n] = v; }
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public void Play(string n) { state = n; }
        public void Play(string n, int layer) { state = n; }
        public void Play(string n, int layer, float t) { state = n; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { hash = StringToHash(state), normalizedTime = 1 };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
    }

    public class AudioClip : Object { public float length { get; set; } = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Clear() { }
    }

    /// <summary>A collider-less mover that MovementActions requires; the game only adds it.</summary>
    public class CharacterController : Component { }
}
