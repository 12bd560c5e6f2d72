// Plain stand-in for the engine's player loop: the calls a host makes to load a scene, step a frame
// and send input, and the messages, coroutines, destruction and cloning behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each Frame advances time by this fixed step. That equals Unity's default fixed timestep,
        /// and there is no time scale and no real clock.
        /// </summary>
        public const float FrameTime = 0.02f;

        // Where the game's lines go: log lines, scene loads, links and sounds.
        public static TextWriter Out = Console.Out;
        // What the scripts threw; the engine logs it and goes on with the next script.
        public static readonly List<string> Exceptions = new List<string>();
        // Builds the named scene's objects; the host registers it.
        public static Action<string> Loader;
        // Scene names by build index.
        public static string[] BuildScenes = new string[0];
        // While true, added components wait for Awaken, as a scene's do while it loads.
        public static bool Building;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static long frame;
        internal static double time;
        internal static string loadedScene = "";
        static string pendingLoad;
        static GameObject mouseTarget;
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();

        public static void Print(string line) { Out.WriteLine(line); }

        // The loaded scene's objects, in the order they were made.
        public static GameObject[] SceneObjects { get { return objects.ToArray(); } }

        // Back to a fresh start: no scene, no saved preferences, no input, time at zero.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            frame = 0;
            time = 0;
            loadedScene = "";
            pendingLoad = null;
            mouseTarget = null;
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Screen.width = 1920;
            Screen.height = 1080;
            SystemInfo.systemMemorySize = 8192;
            SystemInfo.graphicsDeviceName = "Stand-in Graphics";
            GUILayout.NextToolbarChoice = null;
            QualitySettings.level = 0;
            RenderSettings.skybox = null;
            AudioListener.pause = false;
            LanguageManager.instance = null;
        }

        public static string SceneOf(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < BuildScenes.Length ? BuildScenes[buildIndex] : buildIndex.ToString();
        }

        internal static void RequestLoad(string name) { pendingLoad = name; }

        // Unloads the scene and builds the named one through the loader.
        public static void Load(string name)
        {
            pendingLoad = null;
            foreach (GameObject go in objects.ToArray())
                Unload(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loadedScene = name;
            Print("Scene: " + name);
            Building = true;
            try
            {
                Loader(name);
            }
            finally
            {
                Building = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        Awaken(c);
        }

        // Takes an object and its children out of the scene, as the engine keeps a prefab.
        public static void Prefab(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
        }

        // One frame in the engine's order: Start, FixedUpdate, mouse messages, Update,
        // coroutines, LateUpdate, OnGUI, then the destructions and the scene load asked for
        // during the frame.
        public static void Frame()
        {
            frame++;
            time += FrameTime;
            Input.BeginFrame();
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour)
                        scripts.Add((MonoBehaviour)c);
            foreach (MonoBehaviour s in scripts)
                if (!s.started && s.awoken && s.isActiveAndEnabled && !s.destroyed)
                {
                    s.started = true;
                    Send(s, "Start");
                }
            // FixedUpdate runs exactly once per frame here, where Unity may run it zero or several
            // times in a frame depending on the time that has passed.
            Pass(scripts, "FixedUpdate");
            if (Input.mouseDown[0])
                mouseTarget = MouseMessage(RaycastMouse(), "OnMouseDown");
            if (Input.mouseUp[0] && mouseTarget)
                MouseMessage(mouseTarget, "OnMouseUp");
            Pass(scripts, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (frame >= co.resumeFrame && time + 1e-6 >= co.resumeTime)
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            Pass(scripts, "LateUpdate");
            // OnGUI is sent once per frame here, where Unity sends it once per GUI event, usually
            // several times a frame.
            Pass(scripts, "OnGUI");
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLoad != null)
                Load(pendingLoad);
        }

        static void Pass(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour s in scripts)
                if (s.started && s.isActiveAndEnabled && !s.destroyed)
                    Send(s, message);
        }

        // The object under the mouse, seen through any active camera.
        static GameObject RaycastMouse()
        {
            RaycastHit hit;
            foreach (GameObject go in objects.ToArray())
            {
                Camera cam = go.GetComponent<Camera>();
                if (cam && cam.isActiveAndEnabled && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                    return hit.transform.gameObject;
            }
            return null;
        }

        static GameObject MouseMessage(GameObject target, string message)
        {
            if (target)
                foreach (Component c in target.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
                        Send(c, message);
            return target;
        }

        // Calls a message by name if the component's script has it, as the engine does.
        internal static void Send(Component c, string message)
        {
            Type type = c.GetType();
            Tuple<Type, string> key = Tuple.Create(type, message);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                object result = method.Invoke(c, null);
                if (result is IEnumerator)
                    StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e.ToString());
            Print(e.GetType().Name + ": " + e.Message);
        }

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed)
                return;
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy)
                Send(c, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeFlag == value)
                return;
            bool was = go.activeInHierarchy;
            go.activeFlag = value;
            if (was == go.activeInHierarchy || go.asset || Building)
                return;
            Activate(go, value);
        }

        static void Activate(GameObject go, bool value)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (value && !c.awoken)
                    Awaken(c);
                else if (c is Behaviour && ((Behaviour)c).enabled && c.awoken)
                    Send(c, value ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag)
                    Activate(child.gameObject, value);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Report(e);
                return;
            }
            co.resumeFrame = frame + 1;
            // Only WaitForSeconds delays a coroutine. Any other yielded value, another Coroutine
            // included, resumes on the next frame, where Unity waits for a yielded coroutine to
            // finish.
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeTime = wait != null ? time + wait.seconds : 0;
        }

        /// <summary>
        /// Scripts get OnDisable but never OnDestroy, both here and in DestroyNow, while Unity also
        /// sends OnDestroy to the scripts it destroys.
        /// </summary>
        static void Unload(GameObject go)
        {
            if (go.destroyed)
                return;
            if (go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour && ((Behaviour)c).enabled && c.awoken)
                        Send(c, "OnDisable");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                if (c is Behaviour && ((Behaviour)c).enabled && c.awoken && c.gameObject.activeInHierarchy)
                    Send(c, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            Unload(go);
            objects.Remove(go);
        }

        // Clones the whole hierarchy with its components; references that point inside the
        // original are pointed at the clone.
        internal static T Instantiate<T>(T original, Transform parent, bool placed, Tuple<Vector3, Quaternion> at) where T : Object
        {
            GameObject source = original is GameObject ? original as GameObject : (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component[]> pairs = new List<Component[]>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (Component[] pair in pairs)
                CopyFields(pair[0], pair[1], map);
            if (parent != null)
                clone.transform.SetParent(parent, false);
            else
            {
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
            }
            if (placed)
            {
                clone.transform.position = at.Item1;
                clone.transform.rotation = at.Item2;
            }
            if (!Building && clone.activeInHierarchy)
                Activate(clone, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component[]> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.activeFlag = source.activeFlag;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add(new[] { c, copy });
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones too, while Unity's
        /// Instantiate copies only serialized fields and leaves the rest at their initial values.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (!ReferenceEquals(o, null))
                return map.TryGetValue(o, out mapped) ? mapped : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, ends up
            // shared by the original and the clone, where Unity gives the clone its own copy.
            return value;
        }
    }
}
