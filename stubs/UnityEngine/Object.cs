// Stand-in for Unity's UnityEngine.Object: name, the "destroyed equals null" test, Destroy (at the end
// of the frame), DestroyImmediate, Instantiate (a deep copy of a hierarchy whose inner references point
// at the copy), FindObject(s)OfType and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";
        readonly int m_InstanceId = ++s_NextId;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && m_Destroyed;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.m_Destroyed;
            bool yNull = y is null || y.m_Destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        // ---- destruction ----

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            // allowDestroyingAssets is ignored here, so assets are destroyed like scene objects,
            // unlike Unity, which refuses to destroy an asset unless it is true.
            Engine.DestroyNow(obj);
        }

        // Keeps the object's root over scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject.m_DontDestroy = true;
        }

        // ---- finding ----

        // The live scene objects of that type, in hierarchy order (active ones unless includeInactive).
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (go is T g)
                    found.Add(g);
                foreach (Component c in go.m_Components)
                    if (c is T t)
                        found.Add(t);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            T[] all = FindObjectsOfType<T>(includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays);
        }

        // Copies the hierarchy (objects and components first, then the serialized fields, so that a
        // reference into the copied hierarchy can point at its copy); messages run at the end.
        static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original is null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // Only GameObjects and components can be copied here, and any other Object type
            // throws, unlike Unity, which also instantiates assets such as materials and
            // scriptable objects.
            if (source == null)
                throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Engine.BuildBatch(() =>
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map, 0);
                copy.name = source.name + "(Clone)";
                Transform t = copy.transform, st = source.transform;
                if (parent == null || worldStays)
                {
                    t.localPosition = st.position;
                    t.localRotation = st.rotation;
                    if (parent != null)
                        t.SetParent(parent, true);
                }
                else
                {
                    t.SetParent(parent, false);
                }
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_Layer = source.m_Layer;
            go.m_Tag = source.m_Tag;
            if (source.transform is RectTransform)
                go.AddComponent<RectTransform>();
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                    continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.m_Children)
                CopyTree(child.m_GameObject, map).transform.AttachTo(go.transform);
            return go;
        }

        // Serialized fields: public or [SerializeField], not static/const/readonly/[NonSerialized], of a
        // type Unity serializes (an object-typed field, as in a UnityEvent's fixed arguments, too).
        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        // As Unity's serializer does, a serialized field of a [Serializable] class (a UnityEvent) is never null.
        internal static void FillSerializedClasses(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.GetValue(c) == null && IsCopiedClass(f.FieldType) && !f.IsInitOnly
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType, true));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t == typeof(object))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            return IsCopiedClass(t);
        }

        static bool IsCopiedClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is Delegate)
                return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return result;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    result.Add(CopyValue(item, map, depth));
                return result;
            }
            if (IsCopiedClass(t) && depth < 10)
            {
                object result = Activator.CreateInstance(t, true);
                CopyFields(value, result, map, depth + 1);
                return result;
            }
            return value;
        }
    }
}
