// Stand-in for what UnityEngine.Object.Instantiate does: a copy of the hierarchy and its components,
// with serialized fields copied and references into the copied hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                GameObject srcRoot = original is GameObject g ? g : ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject copy = CopyTree(srcRoot, map);
                copy.name = srcRoot.name + "(Clone)";
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
                Transform t = copy.transform;
                if (parent) t.SetParent(parent, false);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (parent && worldStays) { t.position = srcRoot.transform.position; t.rotation = srcRoot.transform.rotation; }
                Release(copy);
                return (Object)map[original];
            }
            Object o = (Object)CloneMemberwise(original);
            o.name = original.name + "(Clone)";
            return o;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneMemberwise(object o) => memberwise.Invoke(o, null);

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, placeholder = src.placeholder, ownCodeAdded = src.ownCodeAdded };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = g.AddInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
                map[c] = n;
            }
            foreach (Transform ch in src.transform.children)
            {
                if (ch.destroyed) continue;
                GameObject cg = CopyTree(ch.gameObject, map);
                cg.isAsset = false;
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static void Release(GameObject copy)
        {
            copy.isAsset = false;
            copy.wasActive = false;
            foreach (Transform t in copy.GetComponentsInChildren<Transform>(true)) t.gameObject.wasActive = false;
            Engine.Propagate(copy);
        }

        // Engine and plug-in stand-ins keep their whole state in fields, so all of it is copied; the project's
        // own scripts get what Unity serializes of them (public fields, not [NonSerialized]).
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = !Engine.IsProjectType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Private fields of project scripts are skipped even when marked
                    // [SerializeField], which Unity serializes and so copies on Instantiate.
                    if (!engine && !f.IsPublic) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map, 0));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged and multidimensional arrays pass through this recursion, though Unity's
            // serializer handles neither and so would not copy them.
            if (t.IsArray) return Serializable(t.GetElementType());
            // Nested lists also pass here, though Unity does not serialize a list of lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Array a)
            {
                Array c = (Array)a.Clone();
                if (!t.GetElementType().IsPrimitive) for (int i = 0; i < c.Length; i++) c.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return c;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(Remap(e, map, depth + 1));
                return l;
            }
            if (!t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is IDictionary) && t.Namespace != "System")
            {
                object c = CloneMemberwise(v);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (!f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(c, Remap(f.GetValue(v), map, depth + 1));
                return c;
            }
            return v;
        }
    }
}
