// Stand-in for the Unity engine (not the engine): scenes are engine assets and are not written, so
// the host registers a builder for each scene name, and a load runs it at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        /// <summary>Host only: the builder that makes the objects of the named scene.</summary>
        public static void AddScene(string name, Action builder) => builders[name] = builder;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void ApplyPendingLoad()
        {
            string name = pending;
            pending = null;
            if (name == null)
                return;
            if (!builders.TryGetValue(name, out Action builder))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            PlayerLoop.Clear();
            active = new Scene { name = name };
            builder();
        }
    }
}
