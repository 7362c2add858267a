// Stand-in for the Unity player loop, scene loading, Time, Debug, Application and PlayerPrefs:
// plain own code. The host program (example/) builds scenes through Engine.sceneBuilder and
// runs frames with Engine.Frame().
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds scene i; called with the new scene's objects not yet awake.</summary>
        public static System.Action<int> sceneBuilder;
        public static int sceneIndex = -1;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static bool building;
        internal static int pendingScene = -1;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due, repeat;
        }

        public static IEnumerable<GameObject> Roots { get { return objects.FindAll(g => g.transform.parent == null); } }

        public static void LoadScene(int index)
        {
            pendingScene = -1;
            // The old scene's objects are only marked destroyed, with no OnDisable or OnDestroy
            // sent, unlike Unity, which sends both when a scene unloads.
            MarkDestroyed(objects);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            sceneIndex = index;
            building = true;
            try { sceneBuilder(index); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.awoken) Wake(c);
        }

        /// <summary>One frame: contacts, Start, Update, coroutines and Invokes, engine
        /// components, LateUpdate, destroys, then a requested scene load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Physics.Step();
            RunStarts();
            ForEachScript("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Time.frameCount >= c.resumeFrame && Due(c.resumeTime)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Invocation i in invokes.ToArray())
            {
                if (!Due(i.due) || !invokes.Contains(i)) continue;
                if (!Object.Alive(i.owner)) { invokes.Remove(i); continue; }
                if (i.repeat < 0) invokes.Remove(i); else i.due += i.repeat;
                Send(i.owner, i.method);
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (Object.Alive(c) && (!(c is Behaviour b) || b.enabled)) c.Tick();
            ForEachScript("LateUpdate");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
                if (Due(d.Value)) { destroys.Remove(d); DestroyNow(d.Key); }
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        /// <summary>Whether a time is reached, allowing for the rounding of frame times.</summary>
        static bool Due(double time) { return Time.now >= time - 1e-4; }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> due = new List<MonoBehaviour>();
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.destroyed) due.Add(mb);
                if (due.Count == 0) return;
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || !mb.isActiveAndEnabled || !Object.Alive(mb)) continue;
                    mb.started = true;
                    if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        static void ForEachScript(string message)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && Object.Alive(mb) && go.activeInHierarchy) Send(mb, message);
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (System.Exception e) { LogException(e); c.done = true; return; }
            c.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds is read here; any other yielded value waits one frame, unlike
            // Unity, where a yielded IEnumerator runs as a nested coroutine and a yielded
            // AsyncOperation waits until it is done.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        /// <summary>Calls a script's message (private ones too) if it has one; an exception is
        /// logged as Unity logs it and the caller goes on.</summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            System.Type type = target.GetType();
            string key = type.FullName + ":" + message + ":" + args.Length;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (System.Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length == args.Length) { m = candidate; break; }
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return null;
        }

        internal static void LogException(System.Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            System.Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + where);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && Object.Alive(mb)) Send(mb, "OnEnable");
        }

        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            if (root.activeInHierarchy) AddTree(root.transform, list, true);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !t.gameObject.activeInHierarchy) return;
            list.Add(t.gameObject);
            foreach (Transform child in t.children) AddTree(child, list, activeOnly);
        }

        internal static void Activate(GameObject root)
        {
            if (building || !root.activeInHierarchy) return;
            foreach (GameObject go in ActiveSubtree(root))
                foreach (Component c in go.components.ToArray())
                    if (go.activeInHierarchy) Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                if (g.destroyed) return;
                g.transform.SetParent(null, true);
                List<GameObject> tree = new List<GameObject>();
                AddTree(g.transform, tree, false);
                // Destroy sends no OnDisable or OnDestroy to the scripts here, unlike Unity, which
                // sends both before removing an object.
                MarkDestroyed(tree);
                foreach (GameObject x in tree) objects.Remove(x);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.owner == (object)c);
            }
            else if (o != null) o.destroyed = true;
        }

        static void MarkDestroyed(List<GameObject> tree)
        {
            foreach (GameObject x in tree)
            {
                x.destroyed = true;
                foreach (Component c in x.components) c.destroyed = true;
            }
            coroutines.ForEach(c => { if (!Object.Alive(c.owner)) c.done = true; });
            invokes.RemoveAll(i => !Object.Alive(i.owner));
        }

        /// <summary>Unity's Instantiate: copies the hierarchy and the serialized fields, pointing
        /// references into the copied hierarchy at the copies.</summary>
        internal static T Clone<T>(GameObject source, T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject root = CopyTree(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            building = wasBuilding;
            Activate(root);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject d = new GameObject(s.name) { tag = s.tag };
            d.active = s.active;
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.SetParent(parent, false);
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            foreach (Component c in s.components)
            {
                if (c is Transform) continue;
                Component n = (Component)System.Activator.CreateInstance(c.GetType(), true);
                n.go = d;
                d.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.transform.children) CopyTree(child.gameObject, d.transform, map);
            return d;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (System.Type t = src.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly != engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v is System.Delegate || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            System.Type type = v.GetType();
            if (v is System.Array a)
            {
                System.Array n = System.Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IDictionary dict)
            {
                IDictionary n = (IDictionary)System.Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map);
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)System.Activator.CreateInstance(type);
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0)
            {
                object n = System.Activator.CreateInstance(type, true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static int frameCount;
        public const float frameTime = 1f / 30f;
        /// <summary>
        /// Each frame advances by a fixed 1/30 s times timeScale, unlike Unity, where deltaTime is
        /// the measured time of the last frame; at timeScale 0.5 every frame is 1/60 s.
        /// </summary>
        public static float deltaTime { get { return frameTime * timeScale; } }
        public static float time { get { return (float)now; } }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        /// <summary>
        /// The body is empty and draws nothing, unlike Unity, which draws the ray in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { System.Console.WriteLine("[open url] " + url); }
        /// <summary>
        /// Only prints and sets Engine.quit for the host to read, unlike Unity, where a player
        /// quits and the editor ignores the call.
        /// </summary>
        public static void Quit() { System.Console.WriteLine("[quit]"); Engine.quit = true; }
    }

    /// <summary>Kept in the file named by the environment variable PLAYERPREFS_FILE (default
    /// player.prefs in the working directory), so the next run goes on.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static string Path { get { return System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != Path)
                {
                    loadedFrom = Path;
                    values.Clear();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            // The whole file is rewritten on every set, unlike Unity, which writes its stored
            // values on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(loadedFrom, lines);
        }

        public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // The load happens all at once at the end of the current frame in Engine.Frame, unlike
            // Unity, which loads over several frames in the background.
            Engine.pendingScene = sceneBuildIndex;
            return new AsyncOperation { index = sceneBuildIndex };
        }
    }
}

namespace UnityEngine
{
    /// <summary>A scene load: ready to switch (progress 0.9) at once, done when the host has
    /// built the new scene at the end of the frame.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int index;
        public float progress { get { return isDone ? 1f : 0.9f; } }
        public bool isDone { get { return Engine.pendingScene != index && Engine.sceneIndex == index; } }
    }
}
