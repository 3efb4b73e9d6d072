// Stand-in for UnityEngine.SceneManagement: loading a scene by name drops the objects of the old
// scene (all but DontDestroyOnLoad ones) and builds the new one from Scenes/<name>.json beside the
// program, the layout the host gives each scene; without a file, a root with the Scene<name>
// component. Written for this project.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Scenes");
        public static string activeScene { get; private set; }

        public static void LoadScene(string name)
        {
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.keep && !g.isAsset).ToList())
                Engine.Unload(g);
            activeScene = name;
            string file = Path.Combine(root, name + ".json");
            if (File.Exists(file))
                PrefabBuilder.Build(JsonNode.Parse(File.ReadAllText(file)) as JsonObject, null, true);
            else
                new GameObject(name).AddComponent(AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == "Scene" + name));
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            return new AsyncOperation();
        }
    }
}
