// Stand-in for the Unity engine: the player loop (scenes, frames, messages, coroutines, destruction, console) that the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        internal const float FixedStep = 0.02f;
        const int FixedPhase = 1, UpdatePhase = 2, EndPhase = 3;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
        static List<Component> waking = new List<Component>();
        static List<Action> nextFrame = new List<Action>();
        static readonly List<KeyValuePair<GameObject, Collider>> contacts = new List<KeyValuePair<GameObject, Collider>>();
        static bool building;
        static int pendingLoad = -1;
        static double fixedTime;
        internal static int frame, tick;
        internal static double time;
        internal static int loadedLevel;
        static readonly ConsoleOut console = new ConsoleOut();
        static string dataPath;

        // Lines go to the writer set here; repeated identical errors are collapsed with a count.
        public static TextWriter Out
        {
            get { return console; }
            set { console.target = value ?? TextWriter.Null; }
        }

        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env;
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Count; i++) if (scenes[i].Key == name) return i;
            return -1;
        }

        internal static bool RequestLoad(int index, string shown)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Error("Level '" + shown + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            return true;
        }

        internal static void LoadLater(int index) { pendingLoad = index; }

        // Destroys what DontDestroyOnLoad did not keep, builds the scene, then wakes what it made.
        public static void LoadLevel(int index)
        {
            Out.WriteLine("[scene] " + scenes[index].Key);
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            }
            loadedLevel = index;
            building = true;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Exception(e);
            }
            finally
            {
                building = false;
            }
            WakeBuilt();
        }

        static void WakeBuilt()
        {
            List<Component> list = waking;
            waking = new List<Component>();
            foreach (Component c in list) if (Object.Alive(c) && c.go.activeInHierarchy) Wake(c);
        }

        public static GameObject Placeholder(string name) { return new GameObject(name, false, true); }

        // A key goes down (from the next frame on) or up.
        public static void Key(KeyCode key, bool down)
        {
            if (down) Input.held[key] = frame + 1;
            else Input.held.Remove(key);
        }

        // The touch screen's report of one finger at x, y: seen by the next frame, moved by as much as
        // since the last report.
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Vector2 last = Input.touch?.position ?? new Vector2(x, y);
            Input.touch = new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(x - last.x, y - last.y) };
            Input.touchFrame = frame + 1;
        }

        // The physics engine's report: other's collider entered or left obj's trigger. While it stays
        // in, each physics step tells obj OnTriggerStay.
        public static void Trigger(GameObject obj, GameObject other, bool enter)
        {
            // Unity reports trigger contacts only between objects that both carry colliders. Here
            // an other without one is given a BoxCollider, so the message always has a collider to
            // pass.
            Collider col = (Collider)other.Own(typeof(Collider)) ?? other.AddComponent<BoxCollider>();
            contacts.RemoveAll(p => p.Key == obj && p.Value == col);
            if (enter) contacts.Add(new KeyValuePair<GameObject, Collider>(obj, col));
            Tell(obj, enter ? "OnTriggerEnter" : "OnTriggerExit", col);
        }

        static void Tell(GameObject obj, string message, Collider col)
        {
            if (!obj.activeInHierarchy) return;
            foreach (Component c in obj.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, col);
            }
        }

        public static void Run(float seconds)
        {
            // Frames are counted from the seconds at 0.02 each, whatever timeScale is, not from a
            // wall clock as in Unity. Run(1f) gives 50 frames, and the 1e-4 keeps float error from
            // turning 50 into 51.
            int frames = (int)Math.Ceiling(seconds / FixedStep - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            tick = frame * 4;
            // Unlike Unity, where deltaTime follows each frame's real length, every frame here
            // lasts exactly 0.02 s times timeScale. So the loop below runs FixedUpdate once per
            // frame at timeScale 1, twice at 2, and at 0.5 once every second frame.
            double dt = 0.02 * Time.timeScale;
            Time.deltaTime = (float)dt;
            time += dt;
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in due) Guard(a);
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.awoken && b.enabledField && !b.destroyed && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            }
            for (fixedTime += dt; fixedTime >= 0.02 * 0.999; fixedTime -= 0.02)
            {
                tick = frame * 4 + FixedPhase;
                Time.deltaTime = FixedStep;
                Each("FixedUpdate");
                foreach (var p in contacts.ToArray()) if (Object.Alive(p.Key) && Object.Alive(p.Value)) Tell(p.Key, "OnTriggerStay", p.Value);
                Resume(FixedPhase);
                Time.deltaTime = (float)dt;
            }
            tick = frame * 4 + UpdatePhase;
            Each("Update");
            Resume(UpdatePhase);
            Each("LateUpdate");
            tick = frame * 4 + EndPhase;
            Resume(EndPhase);
            EndFrame();
        }

        static void EndFrame()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Unlike Unity, progress here does not track real loading: it climbs 0.3, 0.6, 0.9
                // over three ends of frame whatever the scene holds. With allowSceneActivation
                // set, the scene is built no earlier than the fourth end of frame that sees the
                // load.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, 0.3f * ++op.frames);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadLevel(op.scene);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            foreach (KeyValuePair<Object, double> t in timed.ToArray())
            {
                if (time >= t.Value - 1e-6) { timed.Remove(t); DestroyLater(t.Key, 0f); }
            }
            DestroyDoomed();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadLevel(index);
            }
        }

        // Runs an action at the start of the next frame.
        internal static void NextFrame(Action a) { nextFrame.Add(a); }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && b.go.activeInHierarchy) Send(b, "OnApplicationQuit", null);
            }
            console.EndRepeat();
        }

        // Ends every object and forgets the scenes, the time and the loaded assets.
        public static void Reset()
        {
            // Dropped without messages, so nothing of the last run acts on the next one.
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            scenes.Clear();
            coroutines.Clear();
            loads.Clear();
            doomed.Clear();
            timed.Clear();
            waking.Clear();
            nextFrame.Clear();
            contacts.Clear();
            Resources.cache.Clear();
            building = false;
            pendingLoad = -1;
            frame = tick = loadedLevel = 0;
            time = fixedTime = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            AndroidJavaObject.PayAnswersPaid = false;
            Input.held.Clear();
            Input.touch = null;
            console.EndRepeat();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components) if (c is MonoBehaviour b) list.Add(b);
            }
            return list;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabledField && !b.destroyed && Method(b.GetType(), message) != null && b.go.activeInHierarchy) Send(b, message, null);
            }
        }

        // Lifecycle.

        internal static void Added(Component c)
        {
            if (c.go.asset) return;
            if (building) waking.Add(c);
            else if (c.go.activeInHierarchy) Wake(c);
        }

        // After Instantiate: the clone's components wake together.
        internal static void Awaken(GameObject root)
        {
            if (root.asset) return;
            var list = new List<Component>(root.GetComponentsInChildren<Component>(true));
            if (building) waking.AddRange(list);
            else foreach (Component c in list) if (!c.destroyed && c.go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c is Transform) return;
            c.awoken = true;
            Send(c, "Awake", null);
            if (c is Behaviour b && b.enabledField && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.asset) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken)
                {
                    if (active && !building) Wake(c);
                    continue;
                }
                if (c is Behaviour b && b.enabledField) Send(c, active ? "OnEnable" : "OnDisable", null);
                if (!active && c is MonoBehaviour m) StopAll(m);
            }
            foreach (Transform t in go.transform.children.ToArray()) if (t.gameObject.activeSelfField) ActiveChanged(t.gameObject, active);
        }

        // Unity's serializer gives a new script empty arrays, lists, strings and serializable objects.
        internal static void FillSerialized(object o, int depth = 0)
        {
            if (o.GetType().Namespace == "UnityEngine" || depth > 7) return;
            foreach (FieldInfo f in Object.SerializedFields(o.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(o, "");
                else if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object v = Activator.CreateInstance(t, true);
                    if (!t.IsGenericType) FillSerialized(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        // Destruction at the end of the frame.

        // Without a delay at the end of this frame; with one at the end of the frame that reaches it.
        internal static void DestroyLater(Object o, float delay)
        {
            if (delay > 0f) timed.Add(new KeyValuePair<Object, double>(o, time + delay));
            else if (!doomed.Contains(o)) doomed.Add(o);
        }

        static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                Object[] list = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var tree = new List<GameObject>();
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) tree.Add(t.gameObject);
                foreach (GameObject g in tree)
                {
                    bool active = g.activeInHierarchy;
                    foreach (Component c in g.components.ToArray()) Ending(c, active);
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                if (c is Transform || c.go.destroyed) return;
                Ending(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Ending(Component c, bool active)
        {
            if (!c.awoken) return;
            if (active && c is Behaviour b && b.enabledField) Send(c, "OnDisable", null);
            Send(c, "OnDestroy", null);
            if (c is MonoBehaviour m) StopAll(m);
        }

        // Messages, found by name at any access level and cached per type.

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
                }
            }
            return methods[(type, name)] = found;
        }

        internal static bool Send(Component c, string name, object value)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour b) b.StartCoroutine(e);
            }
            catch (Exception e)
            {
                Exception(e);
            }
            return true;
        }

        // Coroutines.

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
                c.wait = c.routine.Current;
            }
            catch (Exception e)
            {
                c.done = true;
                Exception(e);
                return;
            }
            c.tick = tick;
            if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
        }

        static void Resume(int phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner) || !c.owner.go.activeInHierarchy) c.done = true;
                else if (Ready(c, phase)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c, int phase)
        {
            object w = c.wait;
            if (w is Coroutine inner) return inner.done;
            if (w is WaitForFixedUpdate) return phase == FixedPhase && tick > c.tick;
            if (w is WaitForEndOfFrame) return phase == EndPhase && tick > c.tick;
            if (phase != UpdatePhase || frame <= c.tick / 4) return false;
            if (w is WaitForSeconds) return time >= c.until - 1e-6;
            if (w is WWW www) return www.Wait();
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void StopAll(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)b) c.done = true;
        }

        // The console.

        // "Type: message" and the game's part of the stack (the engine's own frames left out).
        internal static void Exception(Exception e)
        {
            var text = new StringBuilder(e.GetType().Name + ": " + e.Message);
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
            {
                if (line.Contains(" System.Reflection.") || line.Contains(" InvokeStub_") || line.Contains(" UnityEngine.Player.")) break;
                text.Append('\n').Append(line.TrimEnd());
            }
            console.Collapsed(text.ToString());
        }

        internal static void Error(string text) { console.Collapsed(text); }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Exception(e);
            }
        }

        sealed class ConsoleOut : TextWriter
        {
            internal TextWriter target = Console.Out;
            string last;
            int repeats;

            public override Encoding Encoding { get { return Encoding.UTF8; } }

            public override void Write(char value)
            {
                EndRepeat();
                target.Write(value);
            }

            public override void Write(string value)
            {
                EndRepeat();
                target.Write(value);
            }

            public override void WriteLine(string value)
            {
                EndRepeat();
                target.WriteLine(value);
            }

            public override void Flush()
            {
                EndRepeat();
                target.Flush();
            }

            /// <summary>
            /// Unity's log writes each repeat in full. Here only a repeat of the very last error is
            /// folded, and its count appears once any other output, a Flush, Quit or Reset comes.
            /// </summary>
            internal void Collapsed(string text)
            {
                if (text == last)
                {
                    repeats++;
                    return;
                }
                EndRepeat();
                target.WriteLine(text);
                last = text;
            }

            internal void EndRepeat()
            {
                if (repeats > 0) target.WriteLine("(repeated " + repeats + " times)");
                repeats = 0;
                last = null;
            }
        }
    }
}
