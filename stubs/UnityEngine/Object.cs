// Stands in for UnityEngine.Object: names, fake-null for destroyed objects, Destroy at the end of the
// frame, DontDestroyOnLoad, FindObject(s)OfType and Instantiate (deep clone of a hierarchy), plus
// the inspector attributes the scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Marks the object for destruction at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj && !Engine.pendingDestroy.Contains(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Components of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components are searched here, so FindObjectsOfType<GameObject>() gives an empty
            // array, whereas Unity returns the active GameObjects.
            foreach (Component c in Engine.components)
            {
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its components and children.
        /// Serialized fields are copied (every field of engine types, public fields of scripts);
        /// references into the cloned hierarchy point at the clones. The clone wakes once built.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.hold++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from)
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                clone.name = source.name + "(Clone)";
                clone.transform.localPosition = source.transform.position;
            }
            finally
            {
                Engine.hold--;
            }
            Engine.SyncTree(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            Type[] kind = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            GameObject clone = new GameObject(source.name, kind);
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = clone.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Script fields are copied here only when public; Unity also copies private
                    // fields marked SerializeField, which the clone here keeps as the new
                    // component was created.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || (!engineType && !f.IsPublic) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (value is UnityEvent e)
            {
                return e.Copy();
            }
            if (value is Array array && array.Rank == 1)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Other values, instances of serializable classes among them, are shared by reference
            // here, while Unity's Instantiate gives the clone its own copy.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
