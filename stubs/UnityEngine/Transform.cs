// Stand-in for Unity's Transform (plain engine stand-in: renders nothing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place in the hierarchy plus local position, rotation and scale.
    /// World position is simply the parent's world position plus the local position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        private Vector3 ownLocalPosition;
        private Vector3 ownLocalScale = Vector3.one;
        private Quaternion ownLocalRotation = Quaternion.Identity;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return ownLocalPosition; }
            set { ownLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return ownLocalScale; }
            set { ownLocalScale = value; }
        }

        public Quaternion localRotation
        {
            get { return ownLocalRotation; }
            set { ownLocalRotation = value; }
        }

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value + parentTransform.position * -1f; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Moves this object under p (null: to the root); worldPositionStays keeps its world position.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform))
            {
                return;
            }
            Vector3 world = position;
            if (parentTransform != null)
            {
                parentTransform.Children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.RefreshHierarchy(gameObject);
        }

        /// <summary>Finds a child by name, or a descendant by a "a/b" path of names.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in current.Children)
                {
                    if (child.name == part && !child.IsDestroyed)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }

        /// <summary>Rotates by the given Euler angles (degrees) around the local axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = Quaternion.Normalize(Quaternion.Multiply(localRotation, Quaternion.Euler(xAngle, yAngle, zAngle)));
        }

        /// <summary>Enumerates the children (a copy, so the loop may change the hierarchy).</summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(Children).GetEnumerator();
        }

        /// <summary>Takes the place of another transform (used when a RectTransform replaces a Transform).</summary>
        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            localScale = old.localScale;
            localRotation = old.localRotation;
            parentTransform = old.parentTransform;
            if (parentTransform != null)
            {
                parentTransform.Children[parentTransform.Children.IndexOf(old)] = this;
            }
            foreach (Transform child in old.Children)
            {
                child.parentTransform = this;
                Children.Add(child);
            }
            old.Children.Clear();
            old.parentTransform = null;
        }

        /// <summary>Links a child without messages (used when copying).</summary>
        internal void AttachChildQuietly(Transform child)
        {
            child.parentTransform = this;
            Children.Add(child);
        }

        /// <summary>Unlinks this transform from its parent (used when destroying).</summary>
        internal void DetachQuietly()
        {
            if (parentTransform != null)
            {
                parentTransform.Children.Remove(this);
                parentTransform = null;
            }
        }
    }
}
