// Stand-in for Unity's scene manager. Scenes are not files here: LoadScene takes effect at the start of
// the next frame, destroys every root not kept by DontDestroyOnLoad, and raises sceneLoaded so the host
// can build the new scene's root objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        internal static void Loaded(string sceneName) { sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single); }
        internal static void ClearListeners() { sceneLoaded = null; }
    }
}
