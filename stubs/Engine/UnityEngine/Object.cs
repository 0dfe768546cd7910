// Stands in for Unity's UnityEngine.Object: a name, Unity's null for destroyed objects, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        internal static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = Dead(x), yn = Dead(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        /// <summary>
        /// Equality here is reference identity only, so a destroyed object never Equals null;
        /// Unity's Equals compares the way == does, so a destroyed object equals null there.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return Dead(this) ? "null" : name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // Done at the end of the frame once t seconds of game time have passed, as Unity does.
        public static void Destroy(Object obj, float t)
        {
            if (!Dead(obj))
            {
                EngineLoop.pendingDestroy.Add((obj, Time.time + t));
            }
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, default, default);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        static Object Clone(Object original, bool pose, Vector3 position, Quaternion rotation)
        {
            // A null original reaches MemberwiseClone and throws a NullReferenceException here,
            // where Unity throws an ArgumentException. A plain asset is copied shallowly, so a
            // Mesh's vertex, triangle and uv arrays stay shared with the original; Unity gives the
            // copy its own data.
            if (!(original is GameObject) && !(original is Component))
            {
                Object o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            foreach (KeyValuePair<Object, Object> kv in map)
            {
                if (kv.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, kv.Value, c.GetType(), typeof(Component), map, 0);
                }
            }
            copy.name = src.name + "(Clone)";
            if (pose)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            copy.MakeLive();
            return map[original];
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name, true) { active = s.active };
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            if (parent != null)
            {
                d.transform.Attach(parent);
            }
            foreach (Component c in s.components)
            {
                if (!(c is Transform))
                {
                    map[c] = d.AddRaw(c.GetType());
                }
            }
            foreach (Transform child in s.transform.children)
            {
                CloneTree(child.gameObject, d.transform, map);
            }
            return d;
        }

        // Copies what Unity would serialize: public fields (and every field of the engine's own
        // stand-ins), not [NonSerialized], readonly or delegate ones. References into the copied
        // hierarchy are pointed at the copy.
        static void CopyFields(object src, object dst, Type t, Type stop, Dictionary<Object, Object> map, int depth)
        {
            for (; t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of user scripts are never copied here, even when marked
                    // [SerializeField]; Unity serializes those, so after Instantiate they keep
                    // their constructor or initializer values in this stub only.
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || t.Assembly == typeof(Object).Assembly)
                        && TryCopy(f.GetValue(src), f.FieldType, map, depth, out object v))
                    {
                        f.SetValue(dst, v);
                    }
                }
            }
        }

        static bool TryCopy(object v, Type t, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (v is Object o)
            {
                r = map.TryGetValue(o, out Object m) ? m : o;
                return true;
            }
            if (v is Delegate || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (v == null || v is string || t.IsValueType)
            {
                return true;
            }
            Type vt = v.GetType();
            if (v is Array a)
            {
                Type e = vt.GetElementType();
                Array n = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    if (!TryCopy(a.GetValue(i), e, map, depth, out object x))
                    {
                        return false;
                    }
                    n.SetValue(x, i);
                }
                r = n;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = vt.GetGenericArguments()[0];
                var n = (IList)Activator.CreateInstance(vt);
                foreach (object x in (IList)v)
                {
                    if (!TryCopy(x, e, map, depth, out object y))
                    {
                        return false;
                    }
                    n.Add(y);
                }
                r = n;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !vt.IsGenericType && depth < 7 && vt.Assembly != typeof(object).Assembly)
            {
                r = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(v, r, vt, typeof(object), map, depth + 1);
                return true;
            }
            return false;
        }
    }
}
