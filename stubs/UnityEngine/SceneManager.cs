// Stand-in for the Unity engine (not Unity itself): scenes are not files here; the host registers
// how each one is built, and a load happens at the start of the next frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;
        private static Scene active;

        /// <summary>Stand-in only: how the host builds the scene of that name.</summary>
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: it is not registered.");
            pending = sceneName;
        }

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// Destroys every root not kept by DontDestroyOnLoad, builds the scene, then wakes its
        /// objects in the order they were made.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            foreach (var go in PlayerLoop.objects.Where(g => g.transform.parent == null && !g.kept).ToArray())
                PlayerLoop.DestroyNow(go);
            int first = PlayerLoop.objects.Count;
            PlayerLoop.building = true;
            try
            {
                builders[sceneName]();
            }
            finally
            {
                PlayerLoop.building = false;
            }
            active = new Scene { name = sceneName };
            PlayerLoop.Wake(PlayerLoop.objects.Skip(first).ToList());
        }

        internal static void Reset()
        {
            pending = null;
            active = default(Scene);
        }
    }
}
