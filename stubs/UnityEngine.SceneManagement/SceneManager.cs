// Stand-in for Unity's UnityEngine.SceneManagement (the engine is not on this machine): scenes are the
// ones the host registers; loading one ends the frame's objects but the DontDestroyOnLoad ones.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public bool IsValid() => name != null;
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(Scene s) { Engine.GuardPublic(() => sceneLoaded?.Invoke(s, LoadSceneMode.Single)); }
        internal static void ClearHandlers() { sceneLoaded = null; }
        /// <summary>
        /// sceneCount is fixed at 1 and GetSceneAt ignores its index and returns the active scene,
        /// whereas Unity counts the loaded scenes and checks the index.
        /// </summary>
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => Engine.ActiveScene;
        public static Scene GetSceneAt(int i) => Engine.ActiveScene;
        public static Scene GetSceneByName(string name) => Engine.SceneByName(name);
        public static void LoadScene(string name) { Engine.LoadScene(name); }
        public static AsyncOperation LoadSceneAsync(int index) => Engine.LoadSceneAsync(Engine.SceneNames[index]);
    }
}
