// Stand-in for the Unity engine: Application (scene loading from the Player's table), Resources (text files and blank placeholders) and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;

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
                // The car's collision part, which the triggers and the items answer (SceneItemCtrl reads its owner three parents up).
                go.transform.Find("root/body/pengzhuang").gameObject.tag = "Collider";
            }
            if (path.StartsWith("Scene/Play/Play")) Track(go.transform);
            // The HUD's contract in MainGameUICtrl: eight power-point slots, each with its flash, and four cooldown masks.
            if (path == "MainGameUI/MainGameUIPanel")
            {
                for (int i = 0; i < 8; i++)
                {
                    Transform slot = go.transform.Find("energy/point" + i);
                    Script(slot, "GameCtrlBase");
                    slot.gameObject.AddComponent<UISprite>();
                    slot.Find("flash").gameObject.AddComponent<UISprite>();
                }
                for (int i = 0; i < 4; i++) go.transform.Find("cds/cd" + i).gameObject.AddComponent<UISprite>();
            }
            // The items that SceneItemManager places carry the script that acts when a car touches them.
            if (path == "Scene/Items/Coin" || path == "Scene/Items/OilBarrel" || path == "Scene/Items/Target") Script(go.transform, "SceneItemCtrl", name);
            // The map art's contract in MainMapUICtrl.SelectLevel: a stage row's first sprite is its light.
            if (path == "MainMapUI/MapChild") go.AddComponent<UISprite>().enabled = false;
            // The role art's contract in SelectRoleUICtrl.ConfirmRoleMan: the team name label starts with its prompt.
            if (path == "MainRoleUI/SelectRoleUIpanel") go.transform.Find("teamname").gameObject.AddComponent<UILabel>().text = "输入车队名称";
            // The 3D view's contract in MainMenu3DUICtrl: its camera holds RotateTarget, disabled until the CAM1 clip's end calls InitTarget.
            if (path == "MainMenuUI/MainMenu3DUIPanel") ((Behaviour)Script(go.transform.Find("Camera3D"), "RotateTarget")).enabled = false;
            return go;
        }

        // The level's contract in GameManager.InitScene: its Play prefab holds the track. Spawn points
        // (the player's first, ahead of the five rivals'), waypoints 1..10 along z, SceneItemManager's
        // roots with two points each (an Npcs point names its NPC), NPCSpawnManager's route 1, and one
        // volume of each type that SceneTriggerManager acts on, named as it parses them.
        static void Track(Transform play)
        {
            Transform spawns = Script(play.Find("SpawnPoints"), "SpawnPointManager").transform;
            for (int i = 0; i < 6; i++) spawns.Find("spawn" + i).localPosition = new Vector3(i % 2 * 3f, 0f, i == 0 ? 4f : -2f * i);
            Transform ways = Script(play.Find("WayPoints"), "WayPointManager").transform;
            for (int i = 1; i <= 10; i++) ways.Find(i.ToString()).localPosition = new Vector3(0f, 0f, 20f * (i - 1));
            string[] roots = { "Coins", "YouTongs", "Targets", "Npcs" };
            for (int r = 0; r < roots.Length; r++)
            {
                Transform root = Script(play.Find(roots[r]), "SceneItemManager").transform;
                for (int i = 1; i <= 2; i++) root.Find(i.ToString()).localPosition = new Vector3(r % 2 * 3f, 0f, 30f * (r + 1) + 20f * i);
            }
            Transform route = Script(play.Find("NPCSpawn"), "NPCSpawnManager").transform.Find("1");
            for (int i = 1; i <= 3; i++) route.Find(i.ToString()).localPosition = new Vector3(-3f, 0f, 40f * i);
            string[] volumes = { "Curve", "SlopeUp", "SlopeDown", "TerminalStart", "TerminalEnd", "Freeze", "SpeedUp", "1-1", "Hole" };
            string[] types = { "Curve", "SlopeUp", "SlopeDown", "Terminal", "Terminal", "Freeze", "SpeedUp", "NPCSpawn", "Hole" };
            for (int i = 0; i < volumes.Length; i++) Script(play.Find(volumes[i]), "SceneTriggerManager", types[i]);
            // The tutorial's steps run below 15.
            for (int i = 0; i < 15; i++) Script(play.Find("TutorialTrigger" + i), "SceneTriggerManager", "Tutorial");
        }

        // A script that the prefab carries, found by its class name as a prefab names it, with its
        // serialized "type" where one is given.
        static Component Script(Transform part, string script, string type = null)
        {
            Type t = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) t = t ?? a.GetType(script);
            Component c = part.gameObject.AddComponent(t);
            if (type != null) t.GetField("type").SetValue(c, Enum.Parse(t.GetField("type").FieldType, type));
            return c;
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
