// Stands in for the Unity engine: Transform and RectTransform. Positions are world positions; a parent only groups.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal void RemoveChildren(ISet<GameObject> destroyed)
        {
            children.RemoveAll(child => destroyed.Contains(child.gameObject));
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        internal override Component Clone()
        {
            Transform clone = (Transform)base.Clone();
            clone.parent = null;
            clone.children = new List<Transform>();
            return clone;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Stored apart from position here, so setting one leaves the other unchanged, whereas in
        /// Unity both give the place of the same rect.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }
    }
}
