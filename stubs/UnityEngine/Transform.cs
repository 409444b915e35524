// Stands in for UnityEngine.Transform and RectTransform: hierarchy, sibling order, Find, and
// positions (world = parent's world position + localPosition; rotation and scale are not applied),
// plus RectTransformUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 scale = Vector3.one;
        Vector3 euler;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPos : parentTransform.position + localPos; }
            set { localPos = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = value; }
        }

        public Quaternion rotation
        {
            // This rotation is built from the local angles alone, while Unity's rotation is in
            // world space and includes the parents' rotations.
            get { return Quaternion.Euler(euler); }
            set { euler = value.eulerAngles; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            Vector3 world = position;
            if (!(parentTransform is null))
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.SyncTree(gameObject);
        }

        /// <summary>A child by name or by a path "A/B" below this transform, inactive ones included.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        List<Transform> Siblings()
        {
            return parentTransform != null ? parentTransform.children : Engine.Roots().ConvertAll(g => g.transform);
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity reorders root objects in the scene.
            if (!(parentTransform is null))
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(Math.Max(0, Math.Min(index, parentTransform.children.Count)), this);
            }
        }
    }

    /// <summary>A UI transform: anchoredPosition is localPosition's x,y; rect's size is sizeDelta (centred pivot).</summary>
    public class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        public Rect rect { get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rect's position (no canvas scaling here).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true here; Unity uses the camera for
            // canvases that are not overlays and returns false when the point can't be mapped onto
            // the rect's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
