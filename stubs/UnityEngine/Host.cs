// Stand-in for the Unity engine: the player loop of a Unity build (scene loading, the life cycle
// calls, frames, input and the IMGUI pass), driven by the host program instead of a window.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        const float frameStep = 1f / 60f;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string pressedLabel;
        internal static bool loadPending;
        static bool loading;
        static Action buildScene0;
        static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The IMGUI boxes and buttons drawn in the last frame, as "[box] text" and "[button] label".
        /// </summary>
        public static readonly List<string> drawn = new List<string>();

        public static IReadOnlyList<GameObject> Scene { get { return scene; } }

        /// <summary>
        /// Starts the player afresh: every object goes, PlayerPrefs are read from prefsPath, and
        /// scene 0 is built by buildScene0, which SceneManager.LoadScene(0) also calls.
        /// </summary>
        public static void Boot(string prefsPath, Action buildScene0)
        {
            foreach (GameObject go in scene)
                go.kept = false;
            Host.buildScene0 = buildScene0;
            Time.time = 0;
            keys.Clear();
            pressedLabel = null;
            drawn.Clear();
            PlayerPrefs.Open(prefsPath);
            LoadScene();
        }

        internal static void LoadScene()
        {
            loadPending = false;
            foreach (GameObject go in scene.ToList())
                if (!go.destroyed && !Root(go).kept)
                    Object.Destroy(go);
            loading = true;
            try { buildScene0(); }
            finally { loading = false; }
            foreach (GameObject go in scene.ToList())
                if (go.transform.parent == null)
                    Awake(go);
        }

        static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        /// <summary>
        /// Takes a template such as a prefab out of the scene: it is never found, hit or updated.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject o in go.Hierarchy())
            {
                o.prefab = true;
                scene.Remove(o);
            }
            return go;
        }

        internal static void Awake(GameObject root)
        {
            if (loading)
                return;
            foreach (GameObject go in root.Hierarchy().ToList())
                if (!go.prefab && !go.destroyed && go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        if (!mb.awoken)
                        {
                            mb.awoken = true;
                            Call(mb, "Awake");
                        }
        }

        /// <summary>
        /// One frame: Start where still due, Update, then one OnGUI pass; a scene load asked for
        /// during the frame happens at its end.
        /// </summary>
        public static void Frame()
        {
            // Time advances a fixed 1/60 second per frame here, while Unity's Time.time follows
            // the real time that passed.
            Time.time += frameStep;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && IsLive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in live)
                if (mb.started && IsLive(mb))
                    Call(mb, "Update");
            drawn.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice per frame, for a
            // layout and a repaint event, and again for input events.
            foreach (MonoBehaviour mb in Live())
                if (mb.started && IsLive(mb))
                    Call(mb, "OnGUI");
            keys.Clear();
            pressedLabel = null;
            if (loadPending)
                LoadScene();
        }

        static List<MonoBehaviour> Live()
        {
            return scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(IsLive).ToList();
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return mb.enabled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The mouse clicks the object: OnMouseDown on its live scripts.
        /// </summary>
        public static void Click(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (IsLive(mb))
                    Call(mb, "OnMouseDown");
        }

        /// <summary>
        /// The key counts as pressed during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>
        /// The IMGUI button with this label returns true once in the next frame's OnGUI pass.
        /// </summary>
        public static void PressButton(string label) { pressedLabel = label; }

        internal static void Draw(string kind, string text)
        {
            if (!string.IsNullOrEmpty(text))
                drawn.Add("[" + kind + "] " + text);
        }

        internal static bool Pressed(string label)
        {
            if (label != pressedLabel)
                return false;
            pressedLabel = null;
            return true;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m;
            if (!callbacks.TryGetValue((mb.GetType(), name), out m))
                callbacks[(mb.GetType(), name)] = m = FindMethod(mb.GetType(), name, new object[0]);
            if (m != null)
                Invoke(mb, m, new object[0]);
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), name, args);
                if (m != null)
                {
                    received = true;
                    Invoke(mb, m, args);
                }
            }
            if (!received)
                Console.WriteLine("SendMessage " + name + " has no receiver that takes " + args.Length + " argument(s)!");
        }

        static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Members))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length == args.Length
                        && ps.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok))
                        return m;
                }
            return null;
        }

        // As in Unity, an exception in a script is printed and the frame goes on.
        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent);
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            Awake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // Copies what Unity serialises (public and [SerializeField] fields), pointing references
        // into the copied hierarchy at the copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            if (!(o is null))
                return map.TryGetValue(o, out copy) ? copy : o;
            Array array = value as Array;
            // Only arrays get their own copy here; a List or an instance of a plain [Serializable]
            // class stays shared by original and copy, while Unity's Instantiate gives the copy
            // its own.
            if (array == null)
                return value;
            array = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                array.SetValue(Remap(array.GetValue(i), map), i);
            return array;
        }
    }
}
