// Part of the Unity engine stand-in (plain engine stand-in: renders nothing): the copying behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Deep-copies a GameObject hierarchy: same names, active flags, places and component types; every field
    /// of every component copied, with references into the copied hierarchy pointed at the copies.
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                return original.CloneShallow();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = go ?? component.gameObject;
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            Engine.RefreshHierarchy(copy);
            return (Object)map[original];
        }

        /// <summary>Creates the copies of the objects, transforms and components (no messages yet).</summary>
        private static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            map[source] = copy;
            Transform from = source.transform;
            if (from is RectTransform)
            {
                copy.ReplaceTransform((Transform)Activator.CreateInstance(typeof(RectTransform), true));
            }
            Transform to = copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            map[from] = to;
            foreach (Component c in source.Components)
            {
                if (c is Transform || c.IsDestroyed)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                Behaviour behaviour = c as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)made).SetEnabledQuietly(behaviour.enabled);
                }
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in from.Children)
            {
                if (!child.IsDestroyed)
                {
                    to.AttachChildQuietly(CopyObjects(child.gameObject, map).transform);
                }
            }
            return copy;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones included, except
        /// delegate-typed ones. Unity's Instantiate copies only serialized fields, so a Unity
        /// clone's other fields start from their initializers or defaults, while here they carry
        /// the original's values.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(AnyInstance))
                {
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Engine objects: the copy when inside the hierarchy, else the same object. Arrays, lists, dictionaries and the game's
        /// [Serializable] classes: copied. Anything else: shared.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(type);
                map[value] = newList;
                foreach (object item in (IList)value)
                {
                    newList.Add(CopyValue(item, map));
                }
                return newList;
            }
            // Dictionaries are copied entry by entry here. Unity does not serialize dictionaries,
            // so a Unity clone does not carry the original's entries.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary newDictionary = (IDictionary)Activator.CreateInstance(type);
                map[value] = newDictionary;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    newDictionary[entry.Key] = CopyValue(entry.Value, map);
                }
                return newDictionary;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.Assembly.FullName.StartsWith("System", StringComparison.Ordinal)
                && type.Assembly != typeof(object).Assembly)
            {
                object newObject = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = newObject;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(AnyInstance))
                    {
                        field.SetValue(newObject, CopyValue(field.GetValue(value), map));
                    }
                }
                return newObject;
            }
            return value;
        }
    }
}
