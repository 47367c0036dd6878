// Stand-in for Unity's player loop (not a Unity type): the host calls Engine.Step(dt) once per frame. Runs the
// script messages, coroutines, Invoke timers, audio time, deferred Destroy, scene loads and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), (MethodInfo, int)> methods = new Dictionary<(Type, string), (MethodInfo, int)>();
        private static int building;
        private static long stamp;
        private static double fixedLeft;

        // Runs a scene build: scripts added meanwhile get Awake/OnEnable at the start of the next Step, so the
        // builder can set their fields first. Scene builders registered with SceneManager run inside it.
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
        }

        // One frame of dt seconds.
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.now += dt;
            Time.deltaTime = Time.unscaledDeltaTime = dt;
            FlushDestroyAndLoad();
            MonoBehaviour[] woken = pending.ToArray();
            pending.Clear();
            foreach (MonoBehaviour mb in woken)
            {
                mb.pending = false;
                Wake(mb);
            }
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.awoken && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Nothing caps the fixed steps of one frame here, so a long dt runs every FixedUpdate
            // it owes; Unity limits them through Time.maximumDeltaTime.
            for (fixedLeft += dt; fixedLeft >= Time.fixedDeltaTime - 1e-5; fixedLeft -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2DWorld.Step(Time.fixedDeltaTime);
                Time.deltaTime = dt;
            }
            Each("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.frame >= Time.frameCount || !Live(c))
                    continue;
                object w = c.wait;
                if (w is CustomYieldInstruction y ? !y.keepWaiting
                    : w is WaitForSeconds ? Time.now >= c.until - 1e-5
                    : !(w is Coroutine || w is WaitForEndOfFrame))
                    Resume(c);
            }
            foreach (var inv in invokes.ToArray())
                if (Time.time >= inv.at)
                {
                    invokes.Remove(inv);
                    if (!inv.mb.destroyed)
                        Call(inv.mb, inv.name);
                }
            Each("LateUpdate");
            foreach (AudioSource a in ActiveComponents<AudioSource>())
                if (a.enabled)
                    a.Tick(dt);
            long last = stamp;
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && c.stamp <= last && Live(c))
                    Resume(c);
            FlushDestroyAndLoad();
            Input.EndFrame();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(c => c.done);
        }

        // Deferred destroys run before a pending scene load, also for a load asked between frames.
        static void FlushDestroyAndLoad()
        {
            while (toDestroy.Count > 0)
            {
                Object[] list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
            if (SceneManager.pending != null)
                SceneManager.Load();
        }

        // Wipes every object (OnDestroy runs), time, input and the pending scene; registered scenes stay.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parentT is null)
                    DestroyNow(g);
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            routines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            building = 0;
            fixedLeft = 0;
            Time.now = Time.levelStart = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            SceneManager.Reset();
        }

        // Components of type T on active, not destroyed objects, whatever their enabled.
        internal static IEnumerable<T> ActiveComponents<T>() where T : Component
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject g = objects[i];
                if (g.destroyed || !g.activeInHierarchy)
                    continue;
                for (int j = 0; j < g.comps.Count; j++)
                    if (g.comps[j] is T t && !t.destroyed)
                        yield return t;
            }
        }

        // Sends a message with one argument to the scripts of go (disabled ones too if includeDisabled).
        internal static void SendMessage(GameObject go, string method, object arg, bool includeDisabled)
        {
            if (go is null || go.doomed || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.doomed && !mb.destroyed && (includeDisabled || mb.enabled))
                    Call(mb, method, arg);
        }

        private static bool Runs(MonoBehaviour mb) => mb.enabled && !mb.doomed && !mb.destroyed && mb.go.activeInHierarchy;

        private static void Each(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started && Runs(mb))
                    Call(mb, message);
            }
        }

        // The most derived method of that name (any accessibility, up to MonoBehaviour), cached per type.
        private static (MethodInfo, int) Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Item1 == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        found = (m, m.GetParameters().Length);
                        break;
                    }
            return methods[(type, name)] = found;
        }

        // Exceptions are logged and the frame goes on, as in Unity.
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            (MethodInfo m, int n) = Find(mb.GetType(), name);
            if (m == null)
                return;
            try
            {
                object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e)
                    mb.StartCoroutine(e);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            // Outside a build, Awake and OnEnable run at once, as with Unity's AddComponent;
            // inside one they are queued for the next Step, which Unity does not do.
            if (building == 0)
                Wake(mb);
            else if (!mb.pending)
            {
                mb.pending = true;
                pending.Add(mb);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (mb.doomed || mb.destroyed || !mb.go.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.doomed && mb.go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled)
                return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        // go became active (on) or inactive in the hierarchy, and so did its active children.
        internal static void ActiveChanged(GameObject go, bool on)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (on)
                        Activate(mb);
                    else
                    {
                        StopCoroutines(mb);
                        Disable(mb);
                    }
                }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.go.active)
                    ActiveChanged(t.go, on);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in routines)
                if (ReferenceEquals(c.owner, mb))
                    c.done = true;
        }

        private static bool Live(Coroutine c) => !c.owner.destroyed && c.owner.go.activeInHierarchy;

        // Runs the routine to its next yield; a finished routine resumes those waiting for it.
        private static void Resume(Coroutine c)
        {
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    more = false;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.done = true;
                    foreach (Coroutine w in routines.ToArray())
                        if (!w.done && ReferenceEquals(w.wait, c) && Live(w))
                            Resume(w);
                    return;
                }
                object y = c.routine.Current;
                if (y is IEnumerator e && !(y is CustomYieldInstruction))
                    y = StartCoroutine(c.owner, e);
                if (y is Coroutine sub && sub.done)
                    continue;
                c.wait = y;
                c.frame = Time.frameCount;
                c.stamp = ++stamp;
                if (y is WaitForSeconds s)
                    c.until = Time.now + s.seconds;
                return;
            }
        }

        internal static void Destroy(Object o)
        {
            // Asking to destroy a Transform is ignored without any message here; Unity logs an
            // error for it.
            if (o is null || o.doomed || o.destroyed || o is Transform)
                return;
            Doom(o);
            toDestroy.Add(o);
        }

        private static void Doom(Object o)
        {
            o.doomed = true;
            if (o is GameObject g)
            {
                foreach (Component c in g.comps)
                    c.doomed = true;
                foreach (Transform t in g.transform.children)
                    Doom(t.go);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToArray())
                    DestroyNow(t.go);
                foreach (Component c in g.comps.ToArray())
                    Kill(c);
                g.transform.parentT?.children.Remove(g.transform);
                g.doomed = g.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform)
                    return;
                Kill(c);
                c.go.comps.Remove(c);
            }
            else
                o.doomed = o.destroyed = true;
        }

        private static void Kill(Component c)
        {
            c.doomed = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                // Only OnDestroy runs here; Unity calls OnDisable first on a script that was
                // enabled and active when it is destroyed.
                if (mb.awoken)
                    Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // Destroys every root object not kept by DontDestroyOnLoad (a scene load).
        internal static void Unload()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT is null && !g.keep)
                    DestroyNow(g);
        }

        // Instantiate: clones the object's hierarchy with all components, copies their fields (references into
        // the hierarchy point to the clone's parts) and wakes the clone if it is active.
        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
                return original.ShallowCopy();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneObject(src, parent, map, pairs);
            foreach ((Component a, Component b) in pairs)
                CopyFields(a, b, map);
            root.name = src.name + "(Clone)";
            if (place)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            else if (parent is null)
            {
                root.transform.position = src.transform.position;
                root.transform.rotation = src.transform.rotation;
            }
            if (root.activeInHierarchy)
                ActiveChanged(root, true);
            return (Object)map[original];
        }

        private static GameObject CloneObject(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { tag = s.tag, active = s.active };
            if (s.transform is RectTransform)
                g.MakeRect();
            if (parent is not null)
            {
                g.transform.parentT = parent;
                parent.children.Add(g.transform);
            }
            map[s] = g;
            foreach (Component c in s.comps)
                if (!c.destroyed)
                {
                    Component d = c is Transform ? g.transform : g.Attach(c.GetType());
                    map[c] = d;
                    pairs.Add((c, d));
                }
            foreach (Transform child in s.transform.children)
                CloneObject(child.go, g.transform, map, pairs);
            return g;
        }

        // Stand-in types copy all their fields; game types the public and [SerializeField] ones that Unity
        // serializes. [NonSerialized] and readonly fields are left as the new instance has them.
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly
                        && (stub || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }

        // The field types Unity serializes in game scripts.
        private static bool Serialized(Type t)
        {
            if (t.IsArray)
                return Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type stays null in the clone; Unity's
            // serializer, which Instantiate uses, gives such a field a new instance.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out object m) ? m : o;
            if (map.TryGetValue(v, out object done))
                return done;
            Type t = v.GetType();
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object e in (IList)v)
                    n.Add(CopyValue(e, map));
                return n;
            }
            // Other class values are copied deeply if they are stand-in types or the game's [Serializable] ones.
            if (t.Assembly != typeof(Engine).Assembly && !Serialized(t))
                return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            // Registering the copy makes fields that share one instance share one copy too;
            // Unity's serializer copies such a class value separately for each field unless
            // [SerializeReference] is used.
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
