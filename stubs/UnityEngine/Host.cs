// Stand-in for the Unity engine's player loop: the scene's objects, prefabs, Instantiate, Destroy, the
// frame order, Invoke, constraints and scene loading, with the few calls a host uses to drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Animations;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Object> destroys = new List<Object>();
        internal static List<(MonoBehaviour b, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        internal static bool building, loadAsked;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds scene 0: what SceneManager.LoadScene(0) loads.</summary>
        public static Action Scene0;

        internal static void Attach(GameObject owner, Component c)
        {
            c.owner = owner;
            owner.components.Add(c);
            components.Add(c);
        }

        /// <summary>Takes a finished tree out of the scene: a template for Instantiate.</summary>
        public static void Prefab(GameObject root)
        {
            var tree = new HashSet<GameObject>(Tree(root));
            objects.RemoveAll(tree.Contains);
            components.RemoveAll(c => tree.Contains(c.owner));
        }

        /// <summary>Sets a field as the editor would, [SerializeField] private ones too.</summary>
        public static void Set(Object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.owner)));

        internal static void Call(MonoBehaviour b, string method, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m))
                methods[(b.GetType(), method)] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({b.GetType().Name}.{method})");
            }
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var parts = new List<Component>();
            GameObject copy = CopyTree(original, null, map, parts);
            copy.name = original.name + "(Clone)";
            var made = new List<Component>();
            foreach (Component c in parts.OrderBy(c => c.id))
            {
                Component k = (Component)c.Copy();
                Attach((GameObject)map[c.owner], k);
                map[c] = k;
                made.Add(k);
            }
            foreach (Component k in made)
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every field is copied here, private and unserialized ones too, and lists
                        // stay shared with the original, with only arrays copied; Unity copies
                        // serialized data, lists included, and leaves other fields at their
                        // initial values.
                        object v = f.GetValue(k);
                        if (v is Object o && map.TryGetValue(o, out Object inCopy))
                            f.SetValue(k, inCopy);
                        else if (v is Array a)
                            f.SetValue(k, a.Clone());
                    }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Cloned scripts get Awake but no OnEnable, unlike Unity, and get nothing at all while
            // a scene is being built.
            if (!building)
                foreach (MonoBehaviour b in made.OfType<MonoBehaviour>())
                    Call(b, "Awake");
            return copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map, List<Component> parts)
        {
            GameObject k = new GameObject(g.name) { tag = g.tag, layer = g.layer };
            Transform from = g.transform, to = k.transform;
            to.parent = parent;
            to.local = from.local;
            to.angle = from.angle;
            to.localScale = from.localScale;
            map[g] = k;
            map[from] = to;
            parts.AddRange(g.components.Where(c => !(c is Transform)));
            foreach (Transform child in from)
                CopyTree(child.owner, to, map, parts);
            return k;
        }

        /// <summary>Destroys every scene object and builds scene 0; Awake runs once the whole scene exists.</summary>
        public static void Load()
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            objects.Clear();
            components.Clear();
            invokes.Clear();
            destroys.Clear();
            building = true;
            Scene0();
            building = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                Call(b, "Awake");
        }

        static void Send(string method)
        {
            int count = components.Count;
            for (int i = 0; i < count; i++)
                if (components[i] is MonoBehaviour b && b.started && b.enabled)
                    Call(b, method);
        }

        /// <summary>Runs one frame of Time.deltaTime.</summary>
        public static void Frame()
        {
            // Each frame runs FixedUpdate and the physics step exactly once with the whole
            // deltaTime, unlike Unity, which steps at a fixed interval zero or more times a frame.
            time += Time.deltaTime;
            for (int i = 0; i < components.Count; i++)
                if (components[i] is MonoBehaviour b && !b.started && b.enabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Send("FixedUpdate");
            Physics2D.Step(Time.deltaTime);
            Physics2D.Contacts();
            Send("Update");
            var due = invokes.Where(v => v.due <= time + 1e-6).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var v in due)
                if (v.b)
                    Call(v.b, v.method);
            foreach (Behaviour c in components.OfType<Behaviour>().ToArray())
                if (c is ParentConstraint p && p.enabled && p.source)
                    p.Follow();
                else if (c is PositionConstraint q && q.enabled && q.source)
                    q.Follow();
            foreach (Object o in destroys)
                Kill(o);
            destroys.Clear();
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            if (loadAsked)
            {
                loadAsked = false;
                Load();
            }
            Input.EndFrame();
        }

        /// <summary>
        /// No OnDisable or OnDestroy message is sent when something is destroyed in this stub,
        /// unlike Unity.
        /// </summary>
        static void Kill(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject part in Tree(g))
            {
                part.destroyed = true;
                part.components.ForEach(k => k.destroyed = true);
            }
        }
    }
}
