// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registers by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string active = "";
        internal static string pending;

        // build creates the scene's objects (inside Engine.Build, so its scripts wake at the next Step).
        public static void Register(string name, Action build) => builders[name] = build;

        // Deferred: at the end of the frame (or the start of the next Step when called between frames) every
        // object not kept by DontDestroyOnLoad is destroyed and the scene's builder runs.
        public static void LoadScene(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
                pending = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' is not registered");
        }

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Load()
        {
            string name = pending;
            pending = null;
            Engine.Unload();
            active = name;
            Debug.Log("Scene loaded: " + name);
            Time.levelStart = Time.now;
            Engine.Build(builders[name]);
        }

        internal static void Reset()
        {
            pending = null;
            active = "";
        }
    }
}
