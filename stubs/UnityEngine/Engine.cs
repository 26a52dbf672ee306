// Stand-in for Unity's engine (UnityEngine): the part that Unity does for the scripts without being
// called. It runs frames (Awake, Start, Update, Invokes, coroutines, OnGUI, end-of-frame destroys),
// fills and copies serialized data as Unity's serializer does, and is the host's way in: input to
// feed, and what was drawn, played, loaded or went wrong to read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        internal static readonly HashSet<KeyCode> keys_up = new HashSet<KeyCode>();
        internal static readonly HashSet<string> clicks = new HashSet<string>();
        internal static string typed;
        internal static List<string> drawn = new List<string>();

        /// <summary>What OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public static readonly List<string> gizmos = new List<string>();
        public static readonly List<string> levels = new List<string>();
        /// <summary>Exceptions thrown by the scripts; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static void KeyUp(KeyCode key) => keys_up.Add(key);
        public static void Click(string buttonLabel) => clicks.Add(buttonLabel);
        public static void TypeText(string text) => typed = text;

        /// <summary>Destroys the whole scene and forgets all state, as loading a new empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => !o.transform.parent).ToList()) DestroyNow(o);
            objects.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear();
            keys_up.Clear(); clicks.Clear(); typed = null; drawn.Clear(); Drawn = new List<string>();
            played.Clear(); gizmos.Clear(); levels.Clear(); errors.Clear();
            // Unlike a scene load in Unity, this also deletes PlayerPrefs and sets Time.time and
            // Time.frameCount back to zero, which Unity keeps counting across loads.
            PlayerPrefs.DeleteAll();
            Time.time = 0; Time.frameCount = 0;
        }

        public static void Frame(float deltaTime = 0.02f)
        {
            // The frame's length is the given step, 0.02 s by default, not the real time that
            // passed, which Unity's deltaTime follows.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                if (!b.enabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                b.started = true;
                Fill(b, 0);
                Run(b, "Start");
            }
            // Frame runs only Start, Update and OnGUI, where Unity also runs FixedUpdate and
            // LateUpdate each frame.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Run(b, "Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(inv);
                if (!inv.target || !inv.target.gameObject.activeInHierarchy) continue;
                if (Method(inv.target.GetType(), inv.method, 0) == null) Error(new MissingMethodException("Invoke: " + inv.method + " couldn't be called."));
                Call(inv.target, inv.method);
            }
            foreach (var co in coroutines.Where(c => c.frame < Time.frameCount).ToList())
            {
                coroutines.Remove(co);
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                // Whatever the routine yields, it resumes in the next frame, so a WaitForSeconds
                // here waits one frame, not the seconds Unity waits.
                try { if (co.routine.MoveNext()) coroutines.Add((co.owner, co.routine, Time.frameCount)); }
                catch (Exception e) { Error(e); }
            }
            drawn = new List<string>();
            // OnGUI runs once a frame here, where Unity calls it once for each GUI event, several
            // times a frame.
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Run(b, "OnGUI");
            Drawn = drawn;
            keys_up.Clear(); clicks.Clear(); typed = null;
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
        }

        public static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        /// <summary>Runs the editor's gizmo pass: OnDrawGizmos, and OnDrawGizmosSelected when selected.</summary>
        public static void DrawGizmos(bool selected)
        {
            gizmos.Clear();
            foreach (MonoBehaviour b in Behaviours())
            {
                Call(b, "OnDrawGizmos");
                if (selected) Call(b, "OnDrawGizmosSelected");
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed && b.enabled).ToList();

        internal static void Error(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>A script's method by name, private ones too; looked up once a type.</summary>
        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        static void Run(MonoBehaviour b, string name)
        {
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, name);
        }

        static void Call(MonoBehaviour b, string name)
        {
            var m = Method(b.GetType(), name, 0);
            if (m != null && !b.destroyed) Call(b, m, null, false);
        }

        /// <summary>Calls a script's method; its exception is logged, or passed on when rethrow is set.</summary>
        internal static void Call(MonoBehaviour b, MethodInfo m, object[] args, bool rethrow)
        {
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                if (rethrow) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                Error(e.InnerException);
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) Fill(b, 0);
            Wake(c.gameObject);
        }

        /// <summary>Calls Awake once on each behaviour of an object that is active in the scene.</summary>
        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            for (int i = 0; i < o.transform.childCount; i++) Wake(o.transform.GetChild(i).gameObject);
        }

        static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject o)
            {
                while (o.transform.childCount > 0) DestroyNow(o.transform.GetChild(0).gameObject);
                foreach (Component c in o.components.ToList()) DestroyNow(c);
                o.transform.SetParent(null);
                o.transform.destroyed = true;
                objects.Remove(o);
            }
            else if (target is Component c)
            {
                if (c is Transform) return;
                if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            target.destroyed = true;
        }

        // ---- Unity's serializer: fill nulls, copy on Instantiate ----

        static IEnumerable<FieldInfo> SerializedFields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)));

        static bool IsDataClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        static Type ListItem(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        /// <summary>Gives every null serialized string, list, array and [Serializable] class a value.</summary>
        static void Fill(object target, int depth)
        {
            if (depth > 10) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object v = f.GetValue(target);
                Type t = f.FieldType;
                if (v == null) v = New(t);
                f.SetValue(target, v);
                if (v is IList items) FillItems(items, t.IsArray ? t.GetElementType() : ListItem(t), depth);
                else if (v != null && IsDataClass(t)) Fill(v, depth + 1);
            }
        }

        static void FillItems(IList items, Type item, int depth)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] == null) items[i] = New(item);
                if (items[i] != null && IsDataClass(item)) Fill(items[i], depth + 1);
            }
        }

        static object New(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (ListItem(t) != null || IsDataClass(t)) return Activator.CreateInstance(t);
            return null;
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneObjects(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                    if (pair.Value is MonoBehaviour b) { b.enabled = ((MonoBehaviour)pair.Key).enabled; Fill(b, 0); }
                }
            copy.active_self = source.active_self;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            // Held inactive while it is built, so that nothing wakes before its data is copied.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active_self = false };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                Transform child = source.transform.GetChild(i);
                Transform cloned = CloneObjects(child.gameObject, map).transform;
                cloned.SetParent(copy.transform);
                cloned.position = child.position;
                cloned.rotation = child.rotation;
                cloned.gameObject.active_self = child.gameObject.active_self;
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Only public fields are copied, so a private field marked [SerializeField] keeps its
            // initial value in the copy, where Unity copies it.
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        /// <summary>Deep copy of serialized data; references into the copied hierarchy point at the copies.</summary>
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
                return r;
            }
            if (ListItem(v.GetType()) != null)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v) r.Add(Copy(item, map));
                return r;
            }
            // A value of a type Unity doesn't serialize, such as a Dictionary or a class without
            // [Serializable], is shared with the copy here; Unity leaves such a field at the
            // clone's own initial value.
            if (!IsDataClass(v.GetType())) return v;
            object copy = Activator.CreateInstance(v.GetType());
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
