// Stand-in for Unity's Instantiate: copies a GameObject hierarchy and its components' fields, re-pointing inner references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation, bool worldSpace)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)memberwise.Invoke(original, null);
                copy.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            Engine.deferDepth++;
            try
            {
                root = CloneTree(srcGo, map, pairs);
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
                root.name = srcGo.name + "(Clone)";
                Transform src = srcGo.transform, dst = root.transform;
                if (parent != null && Object.Alive(parent))
                {
                    dst.SetParent(parent, false);
                    if (worldSpace && !setPose) { dst.position = src.position; dst.rotation = src.rotation; }
                }
                else if (src.parent != null)
                {
                    dst.position = src.position; dst.rotation = src.rotation;
                }
                if (setPose) { dst.position = position; dst.rotation = rotation; }
            }
            finally { Engine.EndDefer(); }
            if (original is GameObject) return root;
            object mapped;
            return map.TryGetValue(original, out mapped) ? (Object)mapped : null;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, src.transform is RectTransform);
            dst.asset = false;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.active = src.active;
            dst.transform.CopyFrom(src.transform);
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
            foreach (Component c in src.components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = dst;
                dst.components.Add(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
                Engine.ComponentAdded(n);
            }
            foreach (Transform ch in src.transform.children.ToArray())
            {
                if (ch.destroyed) continue;
                GameObject cc = CloneTree(ch.go, map, pairs);
                cc.transform.parentTf = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(type, out r)) return r;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral) list.Add(f);
            r = list.ToArray();
            fieldCache[type] = r;
            return r;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (!Copyable(v)) continue;   // the clone keeps the value its own constructor gave it
                f.SetValue(dst, Remap(v, map, 0));
            }
        }

        // What Unity's serializer would carry over: values, strings, engine objects, arrays, lists and
        // [Serializable] classes. Delegates, dictionaries and other plain classes are not copied.
        static bool Copyable(object v)
        {
            if (v == null || v is Object || v is string || v is Array) return true;
            if (v is Delegate) return false;
            Type t = v.GetType();
            if (t.IsValueType) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return IsSerializableClass(t);
        }
        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && Attribute.IsDefined(t, typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null) { object m; return map.TryGetValue(uo, out m) ? m : v; }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate || v is Type) return v;
            object done;
            if (map.TryGetValue(v, out done)) return done;
            if (depth > 16) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                map[v] = copy;
                if (arr.Rank == 1 && !t.GetElementType().IsPrimitive)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList copy = (IList)Activator.CreateInstance(t, src.Count);
                map[v] = copy;
                foreach (object e in src) copy.Add(Remap(e, map, depth + 1));
                return copy;
            }
            // project classes marked [Serializable] are copied as Unity's serializer would copy them
            if (IsSerializableClass(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object fv = f.GetValue(v);
                        f.SetValue(copy, Copyable(fv) ? Remap(fv, map, depth + 1) : fv);
                    }
                return copy;
            }
            return v;
        }
    }
}
