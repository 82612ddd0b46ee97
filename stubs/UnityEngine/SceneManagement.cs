// Stand-in for the Unity engine: UnityEngine.SceneManagement (one scene holding every live root object).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        internal string m_Name;

        /// <summary>The live root GameObjects of the scene (not those kept with DontDestroyOnLoad).</summary>
        public GameObject[] GetRootGameObjects() {
            return Engine.RootGameObjects.Where(g => !g.m_DontDestroyOnLoad).ToArray();
        }
    }

    /// <summary>Scenes are not written: a scene load completes (once activation is allowed) and changes nothing else.</summary>
    public static class SceneManager {
        private static Scene s_Active = new Scene { m_Name = "Main" };

        public static Scene GetActiveScene() { return s_Active; }

        public static AsyncOperation LoadSceneAsync(string sceneName) {
            var op = new AsyncOperation { m_NeedsActivation = true };
            op.m_OnActivate = () => {
                s_Active = new Scene { m_Name = sceneName };
                Debug.Log("SceneManager: scene '" + sceneName + "' loaded (no scene content in the stand-in)");
            };
            return op;
        }
    }
}
