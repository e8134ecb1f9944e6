// Stand-in for the Unity engine: objects, components and the transform tree (2D: turns about z only).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static long lastId;
        internal long id = ++lastId;
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
        /// <summary>
        /// Only a GameObject can be cloned in this stub, and a component passed in fails the cast,
        /// unlike Unity, which clones the component's GameObject and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original, position, rotation);
        }
        public static void Destroy(Object obj)
        {
            if (obj)
                Host.destroys.Add(obj);
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Host.objects.Concat<Object>(Host.components).OfType<T>().ToArray();
        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id.GetHashCode();
    }

    public class GameObject : Object
    {
        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, which throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Host.Attach(this, transform);
            Host.objects.Add(this);
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default;
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Host.Attach(this, c);
            // For a new script on an active object, Unity runs Awake and OnEnable at once; this
            // stub runs only Awake, and runs none while a scene is being built.
            if (c is MonoBehaviour b && !Host.building)
                Host.Call(b, "Awake");
            return c;
        }
        /// <summary>
        /// This stub finds only an exact match on the whole name, while Unity also reads a name
        /// that contains slashes as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (value && !on)
                    OnEnabled();
                on = value;
            }
        }
        internal virtual void OnEnabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.time + time));
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local;
        internal float angle;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform up;
        internal List<Transform> children = new List<Transform>();

        internal float Angle => (up is null ? 0 : up.Angle) + angle;
        internal Vector3 Scale
        {
            get
            {
                Vector3 s = up is null ? new Vector3(1, 1, 1) : up.Scale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get => up is null ? local : up.TransformPoint(local);
            set => local = up is null ? value : up.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, Angle);
            set => angle = value.z - (up is null ? 0 : up.Angle);
        }
        public Vector3 localEulerAngles => new Vector3(0, 0, (angle % 360 + 360) % 360);
        public Vector3 eulerAngles => new Vector3(0, 0, (Angle % 360 + 360) % 360);
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position, s = Scale;
                float a = Angle;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                Vector3 ps = up is null ? new Vector3(1, 1, 1) : up.Scale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                rotation = Quaternion.Euler(0, 0, a);
                position = p;
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public void Translate(float x, float y, float z)
        {
            Vector2 d = Vector2.Rotate(new Vector2(x, y), Angle);
            position += new Vector3(d.x, d.y, z);
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = Scale, o = position;
            Vector2 d = Vector2.Rotate(new Vector2(p.x * s.x, p.y * s.y), Angle);
            return new Vector3(o.x + d.x, o.y + d.y, o.z + p.z * s.z);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = Scale, o = position;
            Vector2 d = Vector2.Rotate(new Vector2(p.x - o.x, p.y - o.y), -Angle);
            return new Vector3(d.x / s.x, d.y / s.y, (p.z - o.z) / s.z);
        }
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            Vector2 d = Vector2.Rotate(direction, -Angle);
            return new Vector3(d.x, d.y, direction.z);
        }
    }
}
