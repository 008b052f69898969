// Stand-in for the Unity engine: the copy behind Object.Instantiate. A GameObject is cloned with its children and
// components; fields are copied as Unity's serializer would: engine and plug-in classes copy every instance field
// (not [NonSerialized]); game scripts copy public and [SerializeField] fields of serializable types. References to
// objects inside the cloned hierarchy point to their clones; arrays and List<T> are copied; [Serializable] class
// instances are copied deeply; other references are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies an Object for Instantiate. A GameObject is first rebuilt with its whole tree by
    /// CloneTree, and then CopyFields fills each cloned component through one shared map, so
    /// references inside the hierarchy land on the clones. PlayerLoop is held while this runs and
    /// is released even if the copy throws.
    /// </summary>
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> s_CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent, bool worldSpace, bool posed = false, Vector3 position = default, Quaternion rotation = default)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                var copy = (Object)Copy(original, map, true);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            PlayerLoop.Hold();
            try
            {
                var root = CloneTree(source.m_Transform, map);
                root.m_Name = source.m_Name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform && !(c is RectTransform)))
                        CopyFields(c, pair.Value, map);
                var rt = root.m_Transform;
                rt.SetParent(parent, false);
                if (posed || worldSpace)
                {
                    rt.position = posed ? position : source.m_Transform.position;
                    rt.rotation = posed ? rotation : source.m_Transform.rotation;
                }
                return (Object)map[original];
            }
            finally { PlayerLoop.Release(); }
        }

        static GameObject CloneTree(Transform t, Dictionary<object, object> map)
        {
            var src = t.m_GameObject;
            var go = new GameObject(src.m_Name) { tag = src.tag, layer = src.layer, m_ActiveSelf = src.m_ActiveSelf };
            if (t is RectTransform) go.AddComponent<RectTransform>();
            go.m_Transform.CopyPose(t);
            map[src] = go;
            map[t] = go.m_Transform;
            foreach (var c in src.m_Components)
                if (!(c is Transform))
                {
                    var copy = go.AddComponent(c.GetType());
                    if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                    map[c] = copy;
                }
            foreach (var child in t.m_Children)
                CloneTree(child, map).m_Transform.SetParent(go.m_Transform, false);
            return go;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Assembly-CSharp-firstpass";

        static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && !s_CoreTypes.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (IsEngine(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType)))
                        list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        /// <summary>The field types Unity's serializer keeps for game scripts.</summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return IsEngine(t) || MarkedSerializable(t);
        }

        static bool MarkedSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in FieldsOf(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, false));
        }

        /// <summary>
        /// Unlike Unity's serializer, which copies serializable class instances by value, the map
        /// here lets two fields that share one instance share one copy. A null field also stays
        /// null, where Unity would give a new instance.
        /// </summary>
        static object Copy(object v, Dictionary<object, object> map, bool whole)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Object && !whole) return v;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, false), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (var item in (IList)v) list.Add(Copy(item, map, false));
                return list;
            }
            if (!whole && (!MarkedSerializable(t) || v is Delegate)) return v;
            var obj = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = obj;
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
