// Stand-in for UnityEngine.SceneManagement: loading a scene by name drops the objects of the old
// scene (all but DontDestroyOnLoad ones) and builds the new one from Scenes/<name>.json beside the
// program, the layout the host gives each scene; without a file, a root with the Scene<name>
// component, its sceneType set to the scene's name. Written for this project.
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
            JsonObject scene;
            if (File.Exists(file))
                scene = JsonNode.Parse(File.ReadAllText(file)) as JsonObject;
            else
            {
                Type type = PrefabBuilder.Find("Scene" + name);
                var component = new JsonObject { ["type"] = type.Name };
                if (type.GetField("sceneType") != null) component["sceneType"] = name;
                scene = new JsonObject { ["name"] = name, ["components"] = new JsonArray(component) };
            }
            PrefabBuilder.Build(scene, null, true);
        }
    }
}
