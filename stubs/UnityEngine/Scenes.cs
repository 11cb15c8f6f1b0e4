// Stand-in for the Unity engine's scenes, application and JSON, written from what the scripts
// call. Scenes are not loaded from files: the host's part builds their objects when sceneLoaded
// is raised. It is not the engine.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings => Engine.Scenes.Length;

        public static Scene GetActiveScene() => active;

        // The load takes place at the end of the frame that asked for it, or at once outside a frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pendingScene = sceneBuildIndex;
            if (!Engine.inFrame) LoadPending();
        }

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Engine.Scenes, sceneName));

        // The new scene is raised, then every older object not kept by DontDestroyOnLoad goes.
        internal static void LoadPending()
        {
            if (Engine.pendingScene is not int index) return;
            Engine.pendingScene = null;
            var old = Engine.objects.Where(o => o.transform.parent is null && !o.keep).ToList();
            active = new Scene { buildIndex = index, name = Engine.Scenes[index] };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            foreach (var gameObject in old) Object.Destroy(gameObject);
        }

        internal static void Reset()
        {
            active = default;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The folder that PERSISTENT_DATA_PATH names, else one under the user's local data folder;
        /// created when missing.
        /// </summary>
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Platformer")).FullName;

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class JsonUtility
    {
        // Public fields, as the engine writes them.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
