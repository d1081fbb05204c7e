// Stand-in for the Unity engine: the player loop and the editor's hand, for the example and the tests.
// It sends Unity's messages, runs coroutines, invokes and destroys, and copies objects as Instantiate does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    /// <summary>
    /// The host: it clears the scene, runs frames and does what the editor does (context menus, OnValidate).
    /// Each frame advances the clock a fixed step, then runs Start, Update, invokes, coroutines, the end of
    /// the frame and pending destroys.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Each frame advances the clock by this fixed step, 50 frames per simulated second,
        /// whatever real time it took; in Unity deltaTime follows the real frame time.
        /// </summary>
        public const float Step = 0.02f;

        private const BindingFlags AnyInstance =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static int frame;
        private static bool inFrame;
        private static bool inEndOfFrame;

        public static bool QuitCalled { get; internal set; }

        /// <summary>Destroys every object (with OnDisable and OnDestroy) and resets the clock and input.</summary>
        public static void Clear()
        {
            pendingDestroy.AddRange(Objects.Where(go => go.transform.parent == null));
            DestroyPending();
            Objects.Clear();
            routines.Clear();
            invokes.Clear();
            keysReleased.Clear();
            keysUp.Clear();
            Time.Reset();
            QuitCalled = false;
        }

        public static void Frame(int count = 1)
        {
            for (var i = 0; i < count; i++)
                RunFrame();
        }

        /// <summary>Runs frames for the given seconds of real time, one fixed step each; stops at Application.Quit.</summary>
        public static void Run(float seconds)
        {
            var clock = Stopwatch.StartNew();
            for (var i = 1; i <= (int)System.Math.Round(seconds / Step) && !QuitCalled; i++)
            {
                RunFrame();
                var wait = i * Step * 1000 - clock.Elapsed.TotalMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
        }

        /// <summary>Input.GetKeyUp answers true for the key during the next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            keysReleased.Add(key);
        }

        /// <summary>Runs a [ContextMenu] item by its label, as the inspector's menu does.</summary>
        public static void ContextMenu(Object component, string label)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethods(AnyInstance).FirstOrDefault(m =>
                    m.GetCustomAttributes<UnityEngine.ContextMenu>().Any(a => a.menuItem == label));
                if (method != null)
                {
                    method.Invoke(component, null);
                    return;
                }
            }
            throw new ArgumentException("No context menu item " + label);
        }

        /// <summary>Calls OnValidate, as the inspector does after a change.</summary>
        public static void Validate(Object component)
        {
            Send((Component)component, "OnValidate");
        }

        /// <summary>
        /// Only Start and Update are sent; Unity also sends FixedUpdate and LateUpdate, which no
        /// behaviour receives here.
        /// </summary>
        private static void RunFrame()
        {
            frame++;
            inFrame = true;
            Time.Advance(Step);
            keysUp = keysReleased;
            keysReleased = new HashSet<KeyCode>();

            foreach (var b in Behaviours().Where(b => !b.started).ToList())
            {
                if (IsRunning(b) && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours().Where(b => b.started).ToList())
            {
                if (IsRunning(b))
                    Send(b, "Update");
            }
            foreach (var invoke in invokes.ToList())
            {
                if (invoke.Item3 <= Time.time)
                {
                    invokes.Remove(invoke);
                    if (invoke.Item1)
                        Call(invoke.Item1, FindMethod(invoke.Item1.GetType(), invoke.Item2));
                }
            }
            foreach (var c in routines.ToList())
            {
                if (!c.done && !(c.waitingOn is WaitForEndOfFrame) && c.resumeFrame <= frame && IsReady(c))
                    Resume(c);
            }
            inEndOfFrame = true;
            foreach (var c in routines.ToList())
            {
                if (!c.done && c.waitingOn is WaitForEndOfFrame && c.resumeFrame <= frame)
                    Resume(c);
            }
            inEndOfFrame = false;
            DestroyPending();
            routines.RemoveAll(c => c.done);
            keysUp.Clear();
            inFrame = false;
        }

        private static IEnumerable<Behaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(go => go.components.ToList()).OfType<Behaviour>();
        }

        private static bool IsRunning(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Only WWW and WaitForSeconds are waited on; any other yielded value, a Coroutine
        /// included, resumes on the next frame, where Unity waits for a yielded Coroutine to
        /// finish.
        /// </summary>
        private static bool IsReady(Coroutine c)
        {
            var www = c.waitingOn as WWW;
            return www != null ? www.isDone : !(c.waitingOn is WaitForSeconds) || Time.time >= c.resumeAt;
        }

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a message method by name at any visibility; an exception is logged, as Unity does.</summary>
        internal static void Send(Component component, string message)
        {
            var method = FindMethod(component.GetType(), message);
            if (method != null)
                Call(component, method);
        }

        private static void Call(Component component, MethodInfo method)
        {
            try
            {
                var result = method.Invoke(component, null) as IEnumerator;
                if (result != null)
                    StartCoroutine((MonoBehaviour)component, result, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        #endregion

        #region Activation

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (var required in require.types.Where(t => t != null && !t.IsAbstract))
                {
                    if (!go.components.Any(required.IsInstanceOfType))
                        AddComponent(go, required);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            FillSerialised(component, typeof(Component), 0);
            go.components.Add(component);
            if (go.activeInHierarchy)
                Wake(component);
            return component;
        }

        private static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && component.gameObject.activeInHierarchy)
                Send(component, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            var wasActive = go.activeInHierarchy;
            go.active = value;
            HierarchyActivityChanged(go, wasActive);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the hierarchy when its activity changed.</summary>
        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            var nowActive = go.activeInHierarchy;
            if (wasActive == nowActive || go.destroyed)
                return;
            foreach (var component in go.components.ToList())
            {
                if (go.activeInHierarchy != nowActive)
                    return;
                if (nowActive)
                    Wake(component);
                else if (component is Behaviour && ((Behaviour)component).enabled)
                    Send(component, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                    HierarchyActivityChanged(child.gameObject, wasActive);
            }
            if (!nowActive)
                routines.ForEach(c => c.done |= c.owner.gameObject == go);
        }

        internal static void SetEnabled(Behaviour behaviour, bool value)
        {
            if (behaviour.isEnabled == value)
                return;
            behaviour.isEnabled = value;
            if (behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                Send(behaviour, value ? "OnEnable" : "OnDisable");
        }

        #endregion

        #region Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            routines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            routines.ForEach(c => c.done |= c.owner == owner && c.methodName == methodName);
        }

        private static void Resume(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.waitingOn = c.routine.Current;
            c.resumeFrame = frame + 1;
            var seconds = c.waitingOn as WaitForSeconds;
            if (seconds != null)
                c.resumeAt = Time.time + seconds.seconds;
            if (c.waitingOn is WaitForEndOfFrame && inFrame && !inEndOfFrame)
                c.resumeFrame = frame;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add(Tuple.Create(owner, methodName, Time.time + delay));
        }

        #endregion

        #region Destroy

        internal static void Destroy(Object obj)
        {
            if (obj != null && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        private static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                var obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                var go = obj as GameObject;
                var component = obj as Component;
                if (go != null)
                {
                    foreach (var each in go.Hierarchy().ToList())
                    {
                        each.components.ToList().ForEach(DestroyComponent);
                        each.destroyed = true;
                        Objects.Remove(each);
                    }
                    go.transform.SetParentRaw(null);
                }
                else if (component != null)
                {
                    DestroyComponent(component);
                    component.gameObject.components.Remove(component);
                }
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.destroyed)
                return;
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.awoken && behaviour.enabled && component.gameObject.activeInHierarchy)
                Send(component, "OnDisable");
            if (component.awoken)
                Send(component, "OnDestroy");
            component.destroyed = true;
            routines.ForEach(c => c.done |= c.owner == component);
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Copies the whole GameObject of the original: serialised fields are copied, references into the
        /// copied hierarchy re-pointed at the copies. The copy wakes once it is complete.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            var root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copyRoot = CloneTree(root, map);
            copyRoot.name = root.name + "(Clone)";
            copyRoot.transform.localPosition = root.transform.position;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
            copyRoot.active = false;
            SetActive(copyRoot, root.activeSelf);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name) { active = go.activeSelf };
            map[go] = copy;
            map[go.transform] = copy.transform;
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localScale = go.transform.localScale;
            copy.transform.localEulerAngles = go.transform.localEulerAngles;
            foreach (var component in go.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in go.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Type stopAt, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(AnyInstance))
                {
                    if (IsSerialised(field))
                        field.SetValue(to, CopyValue(field.GetValue(from), map, field.GetValue(to)));
                }
            }
        }

        /// <summary>
        /// As Unity's serialiser does, a serialised string, array, List or [Serializable] class is never null.
        /// </summary>
        private static void FillSerialised(object obj, Type stopAt, int depth)
        {
            for (var t = obj.GetType(); t != null && t != stopAt && t != typeof(object) && depth < 7; t = t.BaseType)
            {
                foreach (var field in t.GetFields(AnyInstance).Where(f => IsSerialised(f) && f.GetValue(obj) == null))
                {
                    var type = field.FieldType;
                    if (type == typeof(string))
                        field.SetValue(obj, string.Empty);
                    else if (type.IsArray)
                        field.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                        field.SetValue(obj, Activator.CreateInstance(type));
                    else if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract
                             && type.GetConstructor(Type.EmptyTypes) != null && !typeof(Object).IsAssignableFrom(type))
                    {
                        var value = Activator.CreateInstance(type);
                        FillSerialised(value, typeof(object), depth + 1);
                        field.SetValue(obj, value);
                    }
                }
            }
        }

        private static bool IsSerialised(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(field.FieldType)
                   && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
        }

        private static object CopyValue(object value, Dictionary<object, object> map, object fallback)
        {
            object mapped;
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, null), i);
                return copy;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                    list.Add(CopyValue(item, map, null));
                return list;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false))
                return fallback;
            var instance = type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, type, typeof(object), map);
            return instance;
        }

        #endregion
    }
}
