// A stand-in for the Unity engine: the built-in components, with no renderer, physics engine or sound device behind them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, on a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen size is fixed at 1920x1080 here, whereas Unity uses the real screen size.
        /// </summary>
        internal const float ScreenWidth = 1920f, ScreenHeight = 1080f;
        public float orthographicSize = 5f;

        public static Camera main
        {
            get => Engine.ActiveObjects().Where(go => go.CompareTag("MainCamera")).Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / ScreenHeight;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - ScreenWidth / 2f) * unitsPerPixel, eye.y + (position.y - ScreenHeight / 2f) * unitsPerPixel, eye.z + position.z);
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f) } };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX, flipY;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract bool Touches(Vector2 center, float radius);

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D circle) return other.Touches(transform.position, circle.radius);
            if (other is CircleCollider2D otherCircle) return Touches(other.transform.position, otherCircle.radius);
            Vector2 a = transform.position, b = other.transform.position, sizeA = ((BoxCollider2D)this).size, sizeB = ((BoxCollider2D)other).size;
            return Math.Abs(a.x - b.x) < (sizeA.x + sizeB.x) / 2f && Math.Abs(a.y - b.y) < (sizeA.y + sizeB.y) / 2f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override bool Touches(Vector2 center, float radius)
        {
            Vector2 p = transform.position;
            var nearest = new Vector2(Math.Clamp(center.x, p.x - size.x / 2f, p.x + size.x / 2f), Math.Clamp(center.y, p.y - size.y / 2f, p.y + size.y / 2f));
            return (nearest - center).magnitude < radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Touches(Vector2 center, float radius) => ((Vector2)transform.position - center).magnitude < this.radius + radius;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask)
        {
            return Engine.ActiveObjects().Where(go => (layerMask.value & (1 << go.layer)) != 0)
                .SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.enabled && c.Touches(point, radius)).ToArray();
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>Built-in names keep Unity's numbers; any other name takes the next user layer on first use.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here and given a new index, whereas Unity returns -1 for a
            // layer not defined in the project settings.
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Each clip played is printed as a line.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        internal bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine("[sound] " + clip?.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("[sound] " + oneShot.name);
    }
}
