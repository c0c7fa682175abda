// Stand-in for the engine's Instantiate: clones a whole hierarchy; components are new instances whose
// serialized fields are copied, with references inside the clone pointed at the clone's counterparts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // This stub copies a plain Object with MemberwiseClone, which copies every field
                // shallowly. The engine copies such an object through serialization, so its
                // non-serialized fields are not carried over.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = Build(source, map, pairs);
            root.name = source.name + "(Clone)";
            object Remap(object v) => Copy(v, map);
            foreach (var (from, to) in pairs)
            {
                if (from is Behaviour fb) ((Behaviour)to).isEnabled = fb.isEnabled;
                CopyFields(from, to, Remap);
                if (from is Transform ft && to is Transform tt) { tt.localPosition = ft.localPosition; tt.localRotation = ft.localRotation; tt.localScale = ft.localScale; }
            }
            var t = root.transform;
            t.SetParentRaw(parent);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (parent != null && worldSpace) { t.position = source.transform.position; t.rotation = source.transform.rotation; }
            if (root.activeInHierarchy) Messages.Activate(root);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var t = (Transform)Activator.CreateInstance(src.transform.GetType(), true);
            var go = new GameObject(src.name, t, src.activeSelf) { tag = src.tag, hideFlags = src.hideFlags };
            map[src] = go;
            map[src.transform] = t;
            pairs.Add((src.transform, t));
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children.ToArray())
                Build(child.gameObject, map, pairs).transform.SetParentRaw(t);
            return go;
        }

        static bool Engine(Type t) => t.Assembly == typeof(Object).Assembly;

        static void CopyFields(object from, object to, Func<object, object> remap)
        {
            for (var type = from.GetType(); type != null && type != typeof(object) && !engineBases.Contains(type); type = type.BaseType)
                foreach (var f in type.GetFields(Fields))
                {
                    if (!Engine(type) && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(to, remap(f.GetValue(from)));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || Engine(t) && t.IsValueType || t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // This stub turns an event field into a new, empty event. The engine's Instantiate
                // keeps the persistent listeners set in the inspector.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Copy(e, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsClass && type != typeof(string) && !Engine(type) && type.IsDefined(typeof(SerializableAttribute)))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, x => Copy(x, map));
                return copy;
            }
            return v;
        }
    }
}
