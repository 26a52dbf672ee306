// Stand-in for Unity's engine (UnityEngine), which is not on these machines: scene objects,
// components and behaviours, as the game's scripts call them. Plain: nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every scene object and asset. Like Unity's, a destroyed object compares equal to
    /// null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string object_name = "";

        public virtual string name { get => object_name; set => object_name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.destroys.Add((obj, Time.time + t));
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            components.Add(new Transform { owner = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Unity's old name for activeInHierarchy; setting it calls SetActive.</summary>
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            active_self = value;
            Engine.Wake(this);
        }

        public static GameObject Find(string name)
        {
            // Only whole names match here. Unity's GameObject.Find also reads a name containing
            // '/' as a path through the hierarchy.
            return Engine.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.owner = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>Calls the method of that name on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                var m = (value == null ? null : Engine.Method(b.GetType(), methodName, 1)) ?? Engine.Method(b.GetType(), methodName, 0);
                if (m == null || b.destroyed) continue;
                received = true;
                Engine.Call(b, m, m.GetParameters().Length == 1 ? new[] { value } : null, true);
            }
            if (!received) Engine.Error(new MissingMethodException("SendMessage " + methodName + " has no receiver!"));
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }

        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>Runs the routine to its first yield now, then a step each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This returns nothing, while Unity's StartCoroutine returns a Coroutine handle.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine, Time.frameCount));
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>Position and rotation in world space; children follow their parent.</summary>
    public class Transform : Component
    {
        Transform parent_transform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 local_position;
        Quaternion local_rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent_transform ? parent_transform.position + parent_transform.rotation * local_position : local_position;
            set => local_position = parent_transform ? Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position) : value;
        }

        public Quaternion rotation
        {
            get => parent_transform ? parent_transform.rotation * local_rotation : local_rotation;
            set => local_rotation = parent_transform ? Quaternion.Inverse(parent_transform.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Transform parent { get => parent_transform; set => SetParent(value); }

        /// <summary>Keeps the world position and rotation, as Unity does by default.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parent_transform) parent_transform.children.Remove(this);
            parent_transform = p;
            if (p) p.children.Add(this);
            position = pos;
            rotation = rot;
            Engine.Wake(gameObject);
        }

        public Transform root => parent_transform ? parent_transform.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children with exactly this name are searched. Unity's Transform.Find also
        /// accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public Transform FindChild(string n) => Find(n);

        public Matrix4x4 worldToLocalMatrix => new Matrix4x4(Quaternion.Inverse(rotation), position);

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
