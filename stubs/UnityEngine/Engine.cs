// Stand-in for the Unity engine: the frame loop, the scripts' messages, coroutines, invokes,
// destruction and scene loading. The hosting program registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 0.02f;

        internal sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Root;
            public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public float WakeAt;
            public int WakeFrame;
            public bool EndOfFrame, Done;
            public Routine WaitingFor;
        }

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float At;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool building;

        internal static int frame;
        internal static float time;
        internal static string activeScene = "";

        /// <summary>Exceptions the scripts threw; the engine logs them and goes on, as the real one does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static event Action<string> SceneLoaded = delegate { };

        /// <summary>Raised by Reset, so that stand-ins drop the state of the run before.</summary>
        public static event Action Resetting = delegate { };

        public static void AddScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            invocations.Clear();
            doomed.Clear();
            Exceptions.Clear();
            pendingScene = null;
            building = false;
            frame = 0;
            time = 0;
            activeScene = "";
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Random.InitState(0);
            SceneLoaded = delegate { };
            Resetting();
        }

        /// <summary>The root objects of the scene and those kept across scenes.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return objects.Where(go => go.transform.parent == null && !go.asset && !go.destroyed).ToList();
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.ToArray();
        }

        /// <summary>Makes an object a prefab: out of the scene, to be copied by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.asset = true;
            return go;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder))
                throw new ArgumentException("Scene '" + name + "' is not in the build.");
            foreach (GameObject go in objects.ToArray())
                if (!go.keep && go.transform.parent == null)
                    DestroyNow(go);
            activeScene = name;
            int first = objects.Count;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.transform.parent == null)
                    Wake(go);
            SceneLoaded(name);
        }

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            pendingScene = name;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            time = frame * FrameLength;
            Input.BeginFrame();
            Physics.Step(FrameLength);
            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (mb.live && !mb.started && !mb.gameObject.destroying)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null, out object result) && result is IEnumerator e)
                        StartCoroutine(mb, e);
                }
            // Only Start and Update are sent during a frame. Unity also sends FixedUpdate and
            // LateUpdate to scripts, but this stub never calls them.
            foreach (MonoBehaviour mb in behaviours)
                if (mb.live && mb.started && !mb.gameObject.destroying)
                    Call(mb, "Update", null, out _);
            foreach (Routine r in routines.ToArray())
                if (!r.Done && !r.EndOfFrame && (r.WaitingFor != null ? r.WaitingFor.Done : frame >= r.WakeFrame && time >= r.WakeAt))
                    Advance(r);
            foreach (Invocation i in invocations.ToArray())
                if (i.At <= time && invocations.Remove(i))
                    Call(i.Owner, i.Method, null, out _);
            foreach (Routine r in routines.ToArray())
                if (!r.Done && r.EndOfFrame)
                {
                    r.EndOfFrame = false;
                    Advance(r);
                }
            routines.RemoveAll(r => r.Done);
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (d.Value <= time)
                {
                    doomed.Remove(d);
                    if (d.Key is GameObject go)
                        DestroyNow(go);
                    else if (d.Key is Component c)
                        DestroyComponent(c);
                }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static MonoBehaviour[] Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb)
                        list.Add(mb);
            return list.ToArray();
        }

        /// <summary>Sends a message to every script on an active object, as the engine does for OnApplicationFocus.</summary>
        public static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.gameObject.activeInHierarchy)
                    Message(mb, methodName, value);
        }

        // ---- messages

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        static bool Call(MonoBehaviour target, string name, object[] args, out object result)
        {
            result = null;
            MethodInfo m = Method(target.GetType(), name);
            if (m == null)
                return false;
            int count = m.GetParameters().Length;
            if (args == null && count == 1)
                args = new object[] { m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null };
            if ((args?.Length ?? 0) != count)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": calling it with " + (args?.Length ?? 0) + " parameter(s) but it requires " + count + ".");
                return true;
            }
            try
            {
                result = m.Invoke(target, count == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            catch (ArgumentException)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": wrong type of parameter.");
            }
            return true;
        }

        internal static bool Message(MonoBehaviour target, string name, object value)
        {
            return Call(target, name, Method(target.GetType(), name)?.GetParameters().Length == 1 ? new[] { value } : null, out _);
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- life cycle

        internal static void Added(Component c)
        {
            if (!building && c is MonoBehaviour && c.gameObject.activeInHierarchy)
                Wake(c.gameObject, false);
        }

        internal static void Wake(GameObject go, bool children = true)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake", null, out _);
                    }
                    if (mb.enabled && !mb.live && go.activeInHierarchy)
                    {
                        mb.live = true;
                        Call(mb, "OnEnable", null, out _);
                    }
                }
            if (children)
                foreach (Transform child in go.transform)
                    Wake(child.gameObject);
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.live)
                {
                    mb.live = false;
                    StopCoroutines(mb, r => true);
                    Call(mb, "OnDisable", null, out _);
                }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Sleep(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled && mb.awoken && !mb.live && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable", null, out _);
            }
            else if (!mb.enabled && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable", null, out _);
            }
        }

        // ---- destruction

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
                return;
            if (delay <= 0 && obj is GameObject go)
                go.destroying = true;
            doomed.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform)
                DestroyNow(child.gameObject);
            // Scripts get neither OnDisable nor OnDestroy when destroyed here. Unity sends
            // OnDisable to scripts that are enabled on an active object, and OnDestroy to scripts
            // that were awoken.
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, r => true);
                invocations.RemoveAll(i => i.Owner == mb);
            }
            c.destroyed = true;
            if (!(c is Transform))
                c.gameObject.components.Remove(c);
        }

        // ---- Instantiate

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool was = building;
            building = true;
            GameObject copy = CloneTree(original, null, map);
            building = was;
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Remap(c, map);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // A name that already ends in "(Clone)" is kept as it is here, while Unity adds
            // another "(Clone)" each time a clone is instantiated again.
            GameObject go = new GameObject(source.name.EndsWith("(Clone)") || parent != null ? source.name : source.name + "(Clone)");
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component copy = c.Copy();
                    copy.gameObject = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields holding a single Object or an Object array are pointed at the copies.
            // Unity also remaps references held in serialized lists and in nested serializable
            // classes.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Object[] array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] != null && map.TryGetValue(array[i], out Object m))
                                copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { Owner = owner, Root = e };
            r.Stack.Push(e);
            routines.Add(r);
            Advance(r);
            return new Coroutine(r);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo m = Method(owner.GetType(), methodName);
            int given = value == null ? 0 : 1;
            if (m == null || m.GetParameters().Length != given)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: " + owner.GetType().Name + " has no " + methodName + " taking " + given + " parameter(s).");
                return null;
            }
            object e;
            try
            {
                e = m.Invoke(owner, given == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
                return null;
            }
            return StartCoroutine(owner, (IEnumerator)e);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            foreach (Routine r in routines)
                if (r.Owner == owner && which(r))
                    r.Done = true;
        }

        static void Advance(Routine r)
        {
            r.WaitingFor = null;
            while (!r.Done)
            {
                IEnumerator top = r.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    r.Done = true;
                    return;
                }
                if (!more)
                {
                    r.Stack.Pop();
                    r.Done = r.Stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    r.Stack.Push(nested);
                    continue;
                }
                r.WakeFrame = frame + 1;
                r.WakeAt = current is WaitForSeconds w ? time + w.seconds - 0.0001f : 0;
                r.EndOfFrame = current is WaitForEndOfFrame;
                r.WaitingFor = (current as Coroutine)?.routine;
                return;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { Owner = owner, Method = method, At = time + delay });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Exists(i => i.Owner == owner && i.Method == method);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.Owner == owner && i.Method == method);
        }
    }
}
