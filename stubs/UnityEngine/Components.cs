// Stand-in for the Unity engine: the components and assets that the scripts use. They only hold their values;
// nothing is drawn or played, and Engine.Frame does the physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public Vector2 velocity;
        public float mass = 1;
        public float rotation;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 scale = transform.localScale, otherScale = other.transform.localScale;
            // This test ignores rotation and any parent's scale, unlike Unity, whose box colliders
            // turn and scale with the whole transform hierarchy.
            return Math.Abs(a.x - b.x) * 2 < size.x * scale.x + other.size.x * otherScale.x
                && Math.Abs(a.y - b.y) * 2 < size.y * scale.y + other.size.y * otherScale.y;
        }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        // The other collider's own object.
        public GameObject gameObject { get; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Component
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            flags[name] = value;
        }

        public bool GetBool(string name)
        {
            return flags.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        private float level = 1;

        public float volume
        {
            get => level;
            set => level = Math.Clamp(value, 0, 1);
        }

        public bool isPlaying { get; private set; }

        /// <summary>
        /// This sets isPlaying even with no clip, and it never goes false on its own, unlike Unity,
        /// where nothing plays without a clip and isPlaying ends with the clip.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.UI
{
    // The scripts only name this namespace.
    internal static class Namespace
    {
    }
}
