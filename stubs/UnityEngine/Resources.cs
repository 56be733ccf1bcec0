// Stand-in for UnityEngine.Resources: objects registered by the host in Engine.Resources; unknown paths give a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Object o;
            // Unity returns null for an asset path that does not exist; here an unregistered path
            // yields a placeholder below.
            if (Engine.Resources.TryGetValue(path, out o) && Object.Alive(o))
            {
                if (systemTypeInstance.IsInstanceOfType(o)) return o;
                GameObject go = o as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            // placeholder asset named after the path, kept so later loads give the same object
            string n = path.Substring(path.LastIndexOf('/') + 1);
            Object p;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) p = Engine.NewPrefab(n);
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject go = Engine.NewPrefab(n);
                p = go;
                Engine.Resources[path] = go;
                Debug.Log("Resources.Load: '" + path + "' is not registered; using a blank placeholder.");
                return systemTypeInstance.IsAbstract ? null : go.AddComponent(systemTypeInstance);
            }
            else if (!systemTypeInstance.IsAbstract && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null)
            {
                p = (Object)Activator.CreateInstance(systemTypeInstance);
                p.name = n;
            }
            else return null;
            Engine.Resources[path] = p;
            Debug.Log("Resources.Load: '" + path + "' is not registered; using a blank placeholder.");
            return p;
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> r = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) r.Add((T)o);
            return r.ToArray();
        }
        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = string.IsNullOrEmpty(path) ? "" : path.TrimEnd('/') + "/";
            List<Object> r = new List<Object>();
            foreach (KeyValuePair<string, Object> kv in Engine.Resources)
                if ((prefix == "" || kv.Key.StartsWith(prefix, StringComparison.Ordinal) || kv.Key == path) && Object.Alive(kv.Value) && type.IsInstanceOfType(kv.Value)) r.Add(kv.Value);
            return r.ToArray();
        }
    }
}
