// Stand-in for the Unity engine's scene loading, written from the calls that src/ makes (see
// README.md). The host builds each scene's objects when sceneLoaded runs.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }

        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        private static Scene _active;
        private static string _pending;

        /// <summary>
        /// The host's build settings: a scene's build index is its place in this list.
        /// </summary>
        public static string[] scenesInBuild = new string[0];

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => _active;

        /// <summary>
        /// The load takes place at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => _pending = sceneName;

        /// <summary>
        /// Every object goes, the new scene becomes active and is built, then each of its behaviours gets
        /// OnLevelWasLoaded, but for the first scene that the host loads.
        /// </summary>
        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            bool first = _active.name == null;
            Engine.Clear();
            _active = new Scene { name = _pending, buildIndex = Array.IndexOf(scenesInBuild, _pending) };
            _pending = null;
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
            if (!first)
            {
                foreach (Behaviour behaviour in Engine.Behaviours())
                {
                    Engine.Send(behaviour, "OnLevelWasLoaded", _active.buildIndex);
                }
            }
        }

        internal static void Reset()
        {
            _active = default;
            _pending = null;
        }
    }
}
