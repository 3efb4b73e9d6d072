// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree and the UI layout
// values (anchors, pivot, size, offsets) that the game reads and writes. Every object here carries
// a RectTransform; world position is the sum of local positions up the tree.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        /// <summary>
        /// worldPositionStays is ignored: localPosition is kept, so the world position changes with
        /// the new parent, unlike Unity, which by default keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentTransform) return;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                parentTransform?.children.Remove(this);
                parentTransform = newParent;
                newParent?.children.Add(this);
            });
        }

        public void SetAsFirstSibling() { if (parentTransform == null) return; parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); }
        public void SetSiblingIndex(int index) { if (parentTransform == null) return; parentTransform.children.Remove(this); parentTransform.children.Insert(index, this); }
        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public virtual Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            // Parent scale and rotation play no part here, unlike Unity's world position.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>Size of the root canvas that a top-level rect stretches over.</summary>
        public static Vector2 canvasSize = new Vector2(1080, 1920);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => base.localPosition; set => base.localPosition = new Vector3(value.x, value.y, base.localPosition.z); }

        Vector2 ParentSize => parent is RectTransform p ? p.rect.size : canvasSize;

        public Rect rect
        {
            get
            {
                Vector2 p = ParentSize;
                float w = p.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = p.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => offsetMin + sizeDelta;
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }
    }
}
