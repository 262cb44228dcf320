// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a GameObject tree, its components and their serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using StubHost;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.instanceId = Object.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Vector3 wp = src.transform.position;
            Quaternion wr = src.transform.rotation;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Loop.CreatingAssets = true;
            try { clone = CopyTree(src, map); } finally { Loop.CreatingAssets = false; }
            foreach (KeyValuePair<object, object> p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map, 0);
            clone.name = src.name + "(Clone)";

            Transform t = clone.transform;
            t.Link(parent);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (worldSpace) { t.position = wp; t.rotation = wr; }
            Transform.SetAsset(clone, parent != null && parent.gameObject.asset);
            Loop.Sync(clone);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.blank = src.blank;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.active = src.active;
            dst.transform.CopyPlacement(src.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.components)
            {
                if (c.isDestroyed || c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                dst.AttachComponent(n);
                if (n is MonoBehaviour mb) Loop.Register(mb);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
                if (!child.isDestroyed) CopyTree(child.gameObject, map).transform.Link(dst.transform);
            return dst;
        }

        // Copies the fields that Unity serializes (public or [SerializeField], of a serializable type); the stand-ins'
        // own components keep all their fields. References into the copied tree point at the copies.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serializable = CanSerialize(f.FieldType);
                    if (!stub && (!serializable || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                    object v = f.GetValue(src);
                    f.SetValue(dst, serializable ? CopyValue(v, map, depth) : v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine") return v;
            // Past this depth, the nested value is shared with the original instead of copied, so
            // a change made through the clone shows in the original. Unity gives the clone its own
            // copies down to its serialization depth limit of 10.
            if (depth > 7) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            object n = t.IsValueType ? v : (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && t.Assembly != typeof(object).Assembly;
        }
    }
}
