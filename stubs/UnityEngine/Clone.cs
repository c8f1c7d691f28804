// Stand-in for the Unity engine: Instantiate's copy of a GameObject tree (UnityEngine). Serialized fields are
// copied as Unity serializes them; references into the original tree are pointed at the copy's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Clone
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;

        internal static GameObject Tree(GameObject src, Dictionary<object, object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = Build(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs) CopyComponent(p.Key, p.Value, map);
            return root;
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, go.transform));
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(go, n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in src.transform._children)
            {
                GameObject child = Build(ch.gameObject, map, pairs);
                child.transform._parent = go.transform;
                go.transform._children.Add(child.transform);
            }
            return go;
        }

        static void CopyComponent(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Transform st)
            {
                Transform dt = (Transform)d;
                dt._lp = st._lp; dt._lr = st._lr; dt._ls = st._ls;
                if (st is RectTransform sr && dt is RectTransform dr)
                { dr.sizeDelta = sr.sizeDelta; dr.pivot = sr.pivot; }
                return;
            }
            if (s is Behaviour sb) ((Behaviour)d)._enabled = sb._enabled;
            CopyFields(s, d, map, 0);
        }

        static bool IsEngineBase(Type t) => t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
            || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

        // Unity's rule: public or [SerializeField], not static, const, readonly or [NonSerialized]. The engine's own
        // components (this assembly) keep all their state fields.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == s_engine;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            Type type = src.GetType();
            if (!s_fields.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) fields.Add(f);
                s_fields[type] = fields;
            }
            foreach (FieldInfo f in fields)
                if (TryCopy(f.GetValue(src), f.FieldType, map, depth, out object v)) f.SetValue(dst, v);
        }

        static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            if (depth > 10) return false;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value != null && map.TryGetValue(value, out object mapped)) result = mapped;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            // Arrays or Lists whose elements are themselves arrays or Lists are copied here,
            // though Unity's serializer does not serialize such nested collections.
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1) return false;
                Type et = type.GetElementType();
                // A null array, or a null List below, stays null in the copy, whereas Unity's
                // serializer gives the clone an empty one.
                if (value == null) return Copyable(et, depth);
                Array a = (Array)value, n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) { if (!TryCopy(a.GetValue(i), et, map, depth + 1, out object e)) return false; n.SetValue(e, i); }
                result = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                if (value == null) return Copyable(et, depth);
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)value) { if (!TryCopy(o, et, map, depth + 1, out object e)) return false; n.Add(e); }
                result = n;
                return true;
            }
            if (!PlainSerializable(type)) return false;
            // A null field of a [Serializable] class stays null here, whereas Unity's serializer
            // fills it with a new instance.
            if (value == null) return true;
            object copy = type.IsValueType ? Activator.CreateInstance(type) : New(type);
            CopyFields(value, copy, map, depth + 1);
            result = copy;
            return true;
        }

        static bool Copyable(Type t, int depth) => typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string) || PlainSerializable(t);

        // A [Serializable] struct or class of the game, or one of the engine's structs (Vector3, Color...).
        static bool PlainSerializable(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly) return false;
            if (t.IsValueType && t.Assembly == s_engine) return true;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t)
        {
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
