// A plain stand-in for the Unity engine: Transform and RectTransform. No rotation: a position is
// the parent's position plus the local position times the parent's scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField] private Vector3 local;
        [SerializeField] private Vector3 scale = Vector3.one;

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        public Vector3 lossyScale => parentTransform is null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + Vector3.Scale(local, parentTransform.lossyScale);
            set
            {
                if (parentTransform is null) { local = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                local = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public Transform root => parentTransform is null ? this : parentTransform.root;

        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            if (newParent != null && gameObject.activeInHierarchy) Engine.Wake(gameObject);
        }

        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);

        /// <summary>A direct child by name, or a path "a/b"; active or not.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c != null && c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields that start at zero. A new RectTransform in Unity has its anchors
        /// and pivot at 0.5, 0.5.
        /// </summary>
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
    }
}
