// Stand-in for Unity's GameObject (plain engine stand-in: renders nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene: a Transform plus components. SetActive runs OnEnable/OnDisable down the hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private Transform ownTransform;
        private bool isActiveSelf = true;

        /// <summary>A registered prefab (outside the scene): never active in the hierarchy, gets no messages.</summary>
        internal bool IsAsset;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.Owner = this;
            ownTransform = t;
            Components.Add(t);
            Engine.AddGameObject(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        /// <summary>A GameObject is its own gameObject, as in Unity.</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return isActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!isActiveSelf || IsDestroyed)
                {
                    return false;
                }
                Transform parent = ownTransform.parent;
                return parent == null ? !IsAsset : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Shows or hides the object; components of objects that become (in)active get OnEnable/OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (isActiveSelf == value)
            {
                return;
            }
            isActiveSelf = value;
            Engine.RefreshHierarchy(this);
        }

        /// <summary>Sets the flag without messages (used when copying and registering prefabs).</summary>
        internal void SetActiveQuietly(bool value)
        {
            isActiveSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component: Awake runs now if the object is active (else at its first activation), then OnEnable.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(ownTransform is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return ownTransform;
            }
            if (componentType == typeof(Transform))
            {
                return ownTransform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.Refresh(behaviour);
            }
            return component;
        }

        /// <summary>Attaches a component without messages.</summary>
        internal void Attach(Component component)
        {
            component.Owner = this;
            Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.AddBehaviour(behaviour);
            }
        }

        /// <summary>Swaps the plain Transform for a RectTransform, keeping place, parent and children.</summary>
        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = ownTransform;
            replacement.Owner = this;
            replacement.TakeOver(old);
            ownTransform = replacement;
            Components[Components.IndexOf(old)] = replacement;
        }

        public T GetComponent<T>()
        {
            if (IsDestroyed)
            {
                return default(T);
            }
            foreach (Component c in Components)
            {
                if (c is T && !c.IsDestroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        /// <summary>The first T on this object or an active descendant (depth first), as Unity searches.</summary>
        public T GetComponentInChildren<T>()
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>The first active object in the scene with this name ("a/b": child b of root a).</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindActive(name);
        }
    }
}
