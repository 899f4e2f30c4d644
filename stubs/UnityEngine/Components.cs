// Stand-in for the Unity engine (UnityEngine): the built-in components that the game's scripts
// use (camera, sprites, 2D bodies and colliders, box colliders, animator, audio), done plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezeAll }

    public class Camera : Behaviour
    {
        internal static Camera current;
        // The view (not called by the scripts): half its height, and width over height.
        public float orthographicSize = 5, aspect = 1;
        public static Camera main { get { return current; } }
        // Screen points map 1:1 onto world points.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position }; }
        internal bool Sees(Vector3 p)
        {
            Vector3 c = transform.position;
            return Mathf.Abs(p.x - c.x) <= orthographicSize * aspect && Mathf.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        [NonSerialized] internal bool visible;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1, gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        // Force mode: the force acts for one physics step.
        public void AddForce(Vector2 force)
        {
            velocity = (Vector3)velocity + (Vector3)force * (Engine.step / mass);
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest (lowest z) enabled box collider whose x and y span holds the ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            foreach (var box in Engine.boxes)
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy) continue;
                Vector3 c = box.transform.position, half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
                if (Mathf.Abs(ray.origin.x - c.x) <= Mathf.Abs(half.x) && Mathf.Abs(ray.origin.y - c.y) <= Mathf.Abs(half.y)
                    && (hit.collider == null || c.z < hit.collider.transform.position.z))
                {
                    hit.collider = box;
                }
            }
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Engine.colliders)
            {
                if (c is CircleCollider2D circle && c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0
                    && Vector2.Distance(point, c.transform.position) < radius + c.transform.Radius(circle.radius))
                {
                    return c;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Keeps its parameters. The host registers, for a parameter, the methods that the clip's events
    /// call; setting that parameter calls them by name on the object's scripts after their delays.
    /// </summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        internal Dictionary<string, List<KeyValuePair<string, float>>> events = new Dictionary<string, List<KeyValuePair<string, float>>>();

        public void SetTrigger(string name) { Set(name, true); }
        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        void Set(string name, object value)
        {
            values[name] = value;
            if (!enabled || value.Equals(false) || !events.TryGetValue(name, out var list)) return;
            foreach (var e in list)
            {
                foreach (var c in gameObject.components)
                {
                    if (c is MonoBehaviour m && Engine.Method(m.GetType(), e.Key) != null) m.Invoke(e.Key, e.Value);
                }
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>
    /// The device's speaker: a clip played writes "sound CLIPNAME".
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { PlayOneShot(clip); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name); }
    }
}
