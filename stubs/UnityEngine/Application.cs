// Stand-in for the Unity engine: Application (scene loading from the Player's table), Resources (text files and blank placeholders) and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int loadedLevel { get { return Player.loadedLevel; } }
        public static string persistentDataPath { get { return Player.DataPath; } }
        public static int targetFrameRate { get; set; } = -1;

        // As on a device: reachable when a network interface other than loopback is up.
        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        // The load happens at the end of the current frame.
        public static void LoadLevel(string name)
        {
            int index = Player.SceneIndex(name);
            if (Player.RequestLoad(index, name)) Player.LoadLater(index);
        }

        public static void LoadLevel(int index)
        {
            if (Player.RequestLoad(index, index.ToString())) Player.LoadLater(index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            int index = Player.SceneIndex(name);
            if (!Player.RequestLoad(index, name)) return null;
            AsyncOperation op = new AsyncOperation { scene = index };
            Player.loads.Add(op);
            return op;
        }

        public static void OpenURL(string url)
        {
            Player.Out.WriteLine("open url: " + url);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        // Text assets are read from Resources/<path>.<extension> beside the program; anything else
        // is a blank object (a GameObject is a placeholder prefab), the same one for the same path.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset)) return (T)(Object)LoadText(path);
            string key = typeof(T).Name + ":" + path;
            if (!cache.TryGetValue(key, out Object o)) cache[key] = o = Blank(typeof(T), path);
            return (T)o;
        }

        static Object Blank(Type type, string path)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type != typeof(GameObject))
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            GameObject go = new GameObject(name, true, true);
            if (path.StartsWith("Car/"))
            {
                // The car art's contract in Tools: a body part "cheshen" whose materials are named.
                MeshRenderer body = go.transform.Find("cheshen").gameObject.AddComponent<MeshRenderer>();
                body.sharedMaterials = new[] { new Material("cheshen"), new Material("boli"), new Material("chedeng") };
            }
            // The map art's contract in MainMapUICtrl.SelectLevel: a stage row's first sprite is its light.
            if (path == "MainMapUI/MapChild") go.AddComponent<UISprite>().enabled = false;
            // The role art's contract in SelectRoleUICtrl.ConfirmRoleMan: the team name label starts with its prompt.
            if (path == "MainRoleUI/SelectRoleUIpanel") go.transform.Find("teamname").gameObject.AddComponent<UILabel>().text = "输入车队名称";
            return go;
        }

        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { progress = 1f, isDone = true };
        }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        // The built-in layers, then the project's own from 8 on, in the order the code names them.
        public static int NameToLayer(string layerName)
        {
            int i = layers.IndexOf(layerName);
            if (i >= 0 && layerName != "") return i;
            if (layers.Count == 32) return -1;
            layers.Add(layerName);
            return layers.Count - 1;
        }
    }
}
