// Stand-in for the Unity engine's runtime (not the engine itself): the loaded scene objects, the
// component life cycle (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable,
// OnDestroy), coroutines, Instantiate's cloning, end-of-frame destruction, scene switches and the
// frame loop. The start (host/) registers scenes and prefabs here and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 60f;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Component> tickers = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();

        internal static bool buildingAssets;
        static int suspended;
        static long tick;

        internal static double time, unscaledTime, fixedTime, deltaTime, unscaledDeltaTime;
        internal static bool inFixedStep;
        internal static int frameCount;

        public static string activeScene { get; private set; }
        public static bool quitRequested { get; internal set; }

        // ---- What the start calls ----

        /// <summary>
        /// A scene is built in code by its builder; objects made there wake together once it
        /// returns, as a loaded scene does.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static bool HasScene(string name)
        {
            return scenes.ContainsKey(name);
        }

        /// <summary>
        /// Objects made inside build are assets (prefabs): they are in no scene, get no messages and
        /// are found by nothing but Instantiate and the fields that hold them.
        /// </summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try
            {
                return build();
            }
            finally
            {
                buildingAssets = was;
            }
        }

        public static void LoadScene(string name)
        {
            // Unity finishes LoadScene in the next frame, and for an unknown name it only logs an
            // error. This switches at once, and an unregistered name throws from SwitchScene after
            // the old scene is already destroyed.
            SwitchScene(name);
        }

        /// <summary>
        /// The program's end: every object is destroyed, with OnDisable and OnDestroy, as Unity
        /// does when the application quits.
        /// </summary>
        public static void Shutdown()
        {
            // No OnApplicationQuit is sent first, as Unity does. Roots kept across scenes are
            // destroyed too.
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
        }

        /// <summary>
        /// One frame of 1/60 s: fixed steps with physics, Start, Update, coroutines, scene loads,
        /// animation and audio, LateUpdate, destruction, end-of-frame coroutines.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            // Every frame is exactly 1/60 s of unscaled time, whatever real time it took; Unity
            // measures each frame's length.
            unscaledDeltaTime = frameTime;
            unscaledTime += unscaledDeltaTime;
            deltaTime = frameTime * Time.timeScale;
            time += deltaTime;
            Input.BeginFrame();

            while (fixedTime + Time.fixedDeltaTime <= time + 1e-7 && Time.fixedDeltaTime > 0)
            {
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                try
                {
                    RunPendingStarts();
                    CallAll("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    ResumeCoroutines(WaitKind.FixedUpdate);
                }
                finally
                {
                    inFixedStep = false;
                }
            }

            RunPendingStarts();
            CallAll("Update");
            ResumeCoroutines(WaitKind.NextFrame);
            ProcessSceneLoads();
            foreach (Component c in tickers.ToArray())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy) c.Tick((float)deltaTime, (float)unscaledDeltaTime);
            }
            tickers.RemoveAll(c => c.destroyed);
            CallAll("LateUpdate");
            ProcessDestroyQueue();
            ResumeCoroutines(WaitKind.EndOfFrame);
            Input.EndFrame();
        }

        // ---- Scene objects ----

        internal static void RegisterRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
        }

        internal static void UnregisterRoot(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>
        /// Every object in the loaded scenes, depth first in creation order.
        /// </summary>
        public static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Walk(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.destroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c.ticks) tickers.Add(c);
            if (suspended > 0) return;
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awakened)
            {
                c.awakened = true;
                c.InternalAwake();
            }
            if (!c.destroyed && c.isEnabled && !c.enableCalled && c.gameObject.activeInHierarchy)
            {
                c.enableCalled = true;
                c.InternalEnable();
            }
        }

        static void ActivateTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    c.InternalDisable();
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
            }
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset || suspended > 0) return;
            if (active) ActivateTree(go);
            else DeactivateTree(go);
        }

        internal static void BehaviourEnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || suspended > 0) return;
            if (!b.awakened || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                b.InternalEnable();
            }
            else if (!b.enabled && b.enableCalled)
            {
                b.enableCalled = false;
                b.InternalDisable();
            }
        }

        static void RunPendingStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awakened || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    object result = SendMessage(mb, "Start");
                    if (result is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) SendMessage(mb, message);
            }
        }

        // ---- Messages ----

        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// The method of that name on the most derived class that declares one, of any access,
        /// as Unity finds its messages.
        /// </summary>
        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length <= 1)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            messageCache[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a Unity message; an exception is logged and the game goes on, as in Unity.
        /// </summary>
        internal static object SendMessage(MonoBehaviour mb, string message, object argument = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- Coroutines ----

        internal enum WaitKind { None, NextFrame, EndOfFrame, FixedUpdate, Coroutine }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner) co.done = true;
            }
        }

        /// <summary>
        /// Runs the coroutine to its next wait. A yielded IEnumerator runs nested at once and the
        /// outer one goes on in the same frame when it ends.
        /// </summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                co.tick = tick;
                co.frame = frameCount;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                }
                else if (y is Coroutine other)
                {
                    if (other.done) continue;
                    co.wait = WaitKind.Coroutine;
                    other.waiters.Add(co);
                    return;
                }
                else if (y is WaitForSeconds w)
                {
                    co.wait = WaitKind.NextFrame;
                    co.until = Time.timeAsDouble + w.seconds;
                    return;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.wait = WaitKind.EndOfFrame;
                    return;
                }
                else if (y is WaitForFixedUpdate)
                {
                    co.wait = WaitKind.FixedUpdate;
                    return;
                }
                else if (y is AsyncOperation op)
                {
                    co.wait = WaitKind.NextFrame;
                    co.operation = op;
                    return;
                }
                else
                {
                    co.wait = WaitKind.NextFrame;
                    return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiter in co.waiters.ToArray())
            {
                if (!waiter.done && waiter.wait == WaitKind.Coroutine)
                {
                    waiter.wait = WaitKind.None;
                    Advance(waiter);
                }
            }
        }

        static void ResumeCoroutines(WaitKind kind)
        {
            long pass = ++tick;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.wait != kind || co.tick >= pass) continue;
                if (kind == WaitKind.NextFrame)
                {
                    if (co.frame >= frameCount) continue;
                    if (co.until > Time.timeAsDouble + 1e-9) continue;
                    if (co.operation != null && !co.operation.isDone) continue;
                }
                co.wait = WaitKind.None;
                co.until = 0;
                co.operation = null;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Destruction ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, delay > 0 ? time + delay : -1));
        }

        static void ProcessDestroyQueue()
        {
            List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(e => e.Value <= time);
            destroyQueue.RemoveAll(e => e.Value <= time);
            foreach (KeyValuePair<Object, double> e in due) DestroyNow(e.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // A prefab asset is destroyed like any other object here; Unity refuses to Destroy an
            // asset and logs an error.
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                if (active && !go.isAsset) DeactivateTree(go);
                DestroyTree(go);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c.enableCalled)
                {
                    c.enableCalled = false;
                    c.InternalDisable();
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.awakened) c.InternalDestroy();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                if (c.awakened && !go.isAsset) c.InternalDestroy();
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // ---- Scenes ----

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.sceneName = name;
            sceneLoads.Add(op);
            return op;
        }

        /// <summary>
        /// A load reaches 0.9 over three frames and waits there until activation is allowed, as
        /// Unity holds it.
        /// </summary>
        static void ProcessSceneLoads()
        {
            foreach (AsyncOperation op in sceneLoads.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    sceneLoads.Remove(op);
                    SwitchScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        static void SwitchScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.persistent) DestroyNow(root);
            }
            activeScene = name;
            suspended++;
            try
            {
                scenes[name]();
            }
            finally
            {
                suspended--;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (root.activeSelf) ActivateTree(root);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool setPose, Tuple<Vector3, Quaternion> pose)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // This is a shallow copy, so arrays, lists and other objects its fields hold are
                // shared with the original. Unity's copy gets its own serialized data.
                Object copy = (Object)CloneAsset(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            bool wasBuildingAssets = buildingAssets;
            buildingAssets = wasBuildingAssets || (parent != null && parent.gameObject.isAsset);
            suspended++;
            GameObject copyRoot;
            try
            {
                copyRoot = CloneTree(source, null, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
                copyRoot.name = source.name + "(Clone)";
                Transform t = copyRoot.transform;
                if (parent != null)
                {
                    roots.Remove(copyRoot);
                    t.parentValue = parent;
                    parent.children.Add(t);
                }
                else if (!setPose && source.transform.parent != null)
                {
                    t.localPositionValue = source.transform.position;
                    t.localRotationValue = source.transform.rotation;
                }
                if (setPose)
                {
                    t.position = pose.Item1;
                    t.rotation = pose.Item2;
                }
            }
            finally
            {
                suspended--;
                buildingAssets = wasBuildingAssets;
            }
            if (suspended == 0 && !copyRoot.isAsset && copyRoot.activeInHierarchy) ActivateTree(copyRoot);
            return original is GameObject ? (Object)copyRoot : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelfValue = source.activeSelfValue;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            if (parent != null)
            {
                roots.Remove(copy);
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                ComponentAdded(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map, pairs);
            }
            return copy;
        }

        static object CloneAsset(object original)
        {
            MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return memberwise.Invoke(original, null);
        }

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// The fields Unity would serialize: for the engine's own types every field not marked
        /// NonSerialized; for game types the public or [SerializeField] ones of serializable types.
        /// </summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engineType && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType))) continue;
                    fields.Add(f);
                }
            }
            cached = fields.ToArray();
            serializedFields[type] = cached;
            return cached;
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace != null && (t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal) || t.Namespace == "Steamworks");
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object source, object copy, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(copy, CopyValue(f.GetValue(source), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            // Structs are returned as they are, so references inside them to objects of the cloned
            // tree still point into the source. Unity remaps those as well.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map, depth));
                return copy;
            }
            if (depth > 10 || !IsSerializable(t)) return value;
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal Engine.WaitKind wait;
        internal long tick;
        internal int frame;
        internal double until;
        internal AsyncOperation operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
