// Stand-in for the Unity engine: objects, components, transforms and the frames of Unity's player loop,
// as plain as the game's scripts allow. No rendering, no sound, no real physics engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone(original, null);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            // A destroyed object still compares non-null and keeps working, unlike Unity, where ==
            // null turns true once it is destroyed.
            Engine.removals.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool started;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components)
            {
                AddComponent(type);
            }
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string works here; Unity throws for a tag that is not defined in its tag
            // list.
            return Engine.objects.Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // A child's position follows its parent's.
        public Vector3 position
        {
            // Only the parent's position is added; unlike Unity, the parent's rotation and scale
            // do not move or stretch the child.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // The turn about z, in radians: the scripts of a 2D game turn nothing about another axis.
        private float Angle => 2 * MathF.Atan2(rotation.z, rotation.w);

        public Vector3 right
        {
            set => rotation = Quaternion.AboutZ(MathF.Atan2(value.y, value.x));
        }

        public void Translate(float x, float y, float z)
        {
            float cos = MathF.Cos(Angle), sin = MathF.Sin(Angle);
            position += new Vector3(x * cos - y * sin, x * sin + y * cos, z);
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = Quaternion.AboutZ(Angle + z * MathF.PI / 180);
        }
    }

    // The host that Unity would be: the scene's objects and the frames run on them.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> removals = new List<GameObject>();
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Empties the scene before another is built.
        public static void Reset()
        {
            objects.Clear();
            removals.Clear();
            contacts.Clear();
        }

        // Takes an object and its children out of the scene: a prefab, kept among the assets as Unity keeps it.
        public static GameObject Prefab(GameObject root)
        {
            Remove(root);
            return root;
        }

        // One frame: Start for what has not started, Update for all, the physics, then what was destroyed goes.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].started == false)
                {
                    objects[i].started = true;
                    Send(objects[i], "Start", null);
                }
            }

            List<GameObject> live = objects.Where(o => o.started).ToList();
            foreach (GameObject o in live)
            {
                Send(o, "Update", null);
            }
            // Physics runs once per frame, after Update, with the frame's variable deltaTime,
            // unlike Unity, which steps it at a fixed interval before Update.
            Simulate(live);

            foreach (GameObject o in removals)
            {
                Remove(o);
            }
            removals.Clear();
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = clone.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                        bool copied = field.FieldType.IsValueType || field.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(field.FieldType);
                        if (serialized && copied)
                        {
                            // References to Objects are copied as they are, so one that points
                            // into the prefab keeps pointing there; Unity points such references
                            // at the clone's own copy.
                            field.SetValue(copy, field.GetValue(component));
                        }
                    }
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        private static void Remove(GameObject o)
        {
            objects.Remove(o);
            contacts.RemoveWhere(c => c.Item1.gameObject == o || c.Item2.gameObject == o);
            foreach (Transform child in o.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        // Calls a message (Start, Update, OnCollisionEnter2D, ...) on each script of the object, private or not.
        private static void Send(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (!messages.TryGetValue((script.GetType(), message), out MethodInfo method))
                {
                    method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    messages[(script.GetType(), message)] = method;
                }
                // A message method declared without a parameter throws here when an argument is
                // passed, unlike Unity, which accepts collision callbacks with no parameter.
                method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
            }
        }

        // Plain physics, no bounce: dynamic bodies fall and move; boxes that start or stop to overlap are told.
        private static void Simulate(List<GameObject> live)
        {
            foreach (GameObject o in live)
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                if (body != null && body.simulated && body.bodyType == RigidbodyType2D.Dynamic)
                {
                    // Bodies pass through colliders and only messages are sent, unlike Unity,
                    // which pushes overlapping dynamic bodies apart.
                    body.velocity += Physics2D.gravity * Time.deltaTime;
                    o.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
            }

            List<BoxCollider2D> boxes = live.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                    {
                        continue;
                    }
                    bool touching = a.Overlaps(b), trigger = a.isTrigger || b.isTrigger;
                    if (touching && contacts.Add((a, b)))
                    {
                        Send(a.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)b : new Collision2D(b.gameObject));
                        Send(b.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)a : new Collision2D(a.gameObject));
                    }
                    else if (!touching && contacts.Remove((a, b)) && !trigger)
                    {
                        Send(a.gameObject, "OnCollisionExit2D", new Collision2D(b.gameObject));
                        Send(b.gameObject, "OnCollisionExit2D", new Collision2D(a.gameObject));
                    }
                }
            }
        }
    }
}
