// A plain stand-in for the Unity engine: the built-in components the scripts use. No physics and
// no rendering: bodies move where they are told, casts find nothing, renderers keep their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    /// <summary>One clip event: when parameter is set to value, the methods are sent, one a frame.</summary>
    [Serializable]
    public class AnimatorClipEvent
    {
        public string parameter;
        public string value;
        public string[] methods;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private readonly Queue<(string method, int frame)> pending = new Queue<(string, int)>();

        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>The clips' events, given by the host.</summary>
        public List<AnimatorClipEvent> clipEvents = new List<AnimatorClipEvent>();

        /// <summary>
        /// In this stub, events fire when a parameter is set to a matching value, one queued method
        /// a frame from the next frame on. Unity instead fires animation events at set times in a
        /// playing clip.
        /// </summary>
        public void AddClipEvent(string parameter, object value, params string[] methods) =>
            clipEvents.Add(new AnimatorClipEvent { parameter = parameter, value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), methods = methods });

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;

        private void Set(string name, object value)
        {
            parameters[name] = value;
            string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            foreach (AnimatorClipEvent e in clipEvents.Where(e => e.parameter == name && e.value == text))
                foreach (string m in e.methods) pending.Enqueue((m, Engine.FrameCount));
        }

        internal void Tick()
        {
            if (pending.Count == 0 || pending.Peek().frame >= Engine.FrameCount) return;
            if (updateMode != AnimatorUpdateMode.UnscaledTime && Time.timeScale == 0) return;
            gameObject.SendMessage(pending.Dequeue().method);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public bool freezeRotation;
        public bool simulated = true;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        public void MovePosition(Vector2 target) { if (simulated) position = target; }
        /// <summary>
        /// The force is ignored in this stub, unlike Unity, which applies it to the body in the
        /// physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { }
        public int Cast(Vector2 direction, ContactFilter2D contactFilter, List<RaycastHit2D> results, float distance) => 0;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class CircleCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    [Serializable]
    public struct ContactFilter2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider => null;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public Vector2 size = new Vector2(1, 1);
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public float panStereo;
        public float spatialBlend;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled);

        /// <summary>
        /// The point comes back unchanged in this stub, unlike Unity, which converts screen
        /// coordinates to world coordinates.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }
}
