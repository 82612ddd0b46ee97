// Stand-in for the Unity engine: UnityEngine.SceneManagement (one scene holding every live root object).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene {
        internal string m_Name;

        public string name { get { return m_Name ?? string.Empty; } }
        public bool isLoaded { get { return true; } }
        public int buildIndex { get { return 0; } }
        public bool IsValid() { return true; }

        /// <summary>The live root GameObjects of the scene (not those kept with DontDestroyOnLoad).</summary>
        public GameObject[] GetRootGameObjects() {
            return Engine.RootGameObjects.Where(g => !g.m_DontDestroyOnLoad).ToArray();
        }

        public int rootCount { get { return GetRootGameObjects().Length; } }
    }

    /// <summary>Scenes are not written: a scene load completes (once activation is allowed) and changes nothing else.</summary>
    public static class SceneManager {
        private static Scene s_Active = new Scene { m_Name = "Main" };

        public static int sceneCount { get { return 1; } }

        public static Scene GetActiveScene() { return s_Active; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
            var op = new AsyncOperation { m_NeedsActivation = true };
            op.m_OnActivate = () => {
                s_Active = new Scene { m_Name = sceneName };
                Debug.Log("SceneManager: scene '" + sceneName + "' loaded (no scene content in the stand-in)");
            };
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync("Scene" + sceneBuildIndex); }

        public static void LoadScene(string sceneName) {
            s_Active = new Scene { m_Name = sceneName };
        }
    }
}
