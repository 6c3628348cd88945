// Stand-in for Unity's rendering, animation and audio components (the engine is not on this machine):
// nothing draws or plays; the components hold the values the game sets and reads (sprite, colour, flip,
// size, animator state, camera size), and a sprite's bounds follow its object's scale.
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
        /// <summary>
        /// Blit has an empty body here, so dest keeps whatever it held; Unity copies source into
        /// dest through the material.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material m, int pass = -1) { }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string n) { if (!ids.TryGetValue(n, out int i)) ids[n] = i = ids.Count + 1; return i; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader s) { shader = s; }
        /// <summary>
        /// HasProperty is true only for a name already set by name, and GetFloat gives 0 for an
        /// unset name; Unity answers both from the shader. Values set by ID are kept under "#" plus
        /// the ID, so a read by name never sees them.
        /// </summary>
        public bool HasProperty(string n) => values.ContainsKey(n);
        public void SetFloat(string n, float v) { values[n] = v; }
        public void SetFloat(int id, float v) { values["#" + id] = v; }
        public float GetFloat(string n) => values.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void SetTexture(string n, Texture t) { values[n] = t; }
        public void SetTexture(int id, Texture t) { values["#" + id] = t; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        bool on = true;
        Material mat;
        public bool enabled { get => on; set => on = value; }
        public Material material { get => mat ??= new Material((Shader)null); set => mat = value; }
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
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(drawMode == SpriteDrawMode.Simple ? (Vector3)Vector2.one : (Vector3)size, Abs(transform.lossyScale)));
    }


    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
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
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)Screen.width / Screen.height;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }
    public class AnimationClip : Object { }

    /// <summary>Holds the state that the game sets; plays nothing.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        public float speed { get; set; } = 1;
        public void SetTrigger(string n) { state = n; }
        public void SetFloat(string n, float v) { }
        public void SetInteger(string n, int v) { }
        /// <summary>
        /// State info always reports normalizedTime 1, and the clip is named after the last trigger
        /// set; SetFloat and SetInteger are ignored, unlike Unity's state machine.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { normalizedTime = 1 };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public bool mute { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
    }

    /// <summary>A collider-less mover that MovementActions requires; the game only adds it.</summary>
    public class CharacterController : Component { }
}
