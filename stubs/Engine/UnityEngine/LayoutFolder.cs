// Not part of Unity: reads a layout folder, the stand-in's asset bundle or Resources. <name>.json is a prefab, one
// GameObject tree {"name","active","pos","scale","components":[{"type":"UILabel","text":"101",...}],"children":[...]}
// whose component entries set members by name ("@path/from/root" = a reference, "@" = the root); index.json names
// the blank placeholders (textures 64x64) {"Texture2D":[...],"Material":[...],"Font":[...],"AudioClip":[...]}. Each asset is loaded
// once and kept; a prefab is a template that takes no part in the frame loop and is copied by Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal sealed class LayoutFolder
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal readonly string dir;
        readonly Dictionary<string, List<string>> index = new Dictionary<string, List<string>>();
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal LayoutFolder(string dir)
        {
            this.dir = dir;
            string file = Path.Combine(dir, "index.json");
            if (!File.Exists(file))
            {
                return;
            }
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonProperty kind in doc.RootElement.EnumerateObject())
            {
                foreach (JsonElement n in kind.Value.EnumerateArray())
                {
                    if (!index.TryGetValue(n.GetString(), out List<string> kinds))
                    {
                        index[n.GetString()] = kinds = new List<string>();
                    }
                    kinds.Add(kind.Name);
                }
            }
        }

        string PrefabFile(string name) => Path.Combine(dir, name + ".json");

        internal bool Contains(string name)
        {
            return index.ContainsKey(name) || File.Exists(PrefabFile(name));
        }

        internal Object Load(string name, Type type)
        {
            bool component = typeof(Component).IsAssignableFrom(type);
            if ((component || type.IsAssignableFrom(typeof(GameObject))) && File.Exists(PrefabFile(name)))
            {
                if (!cache.TryGetValue(name, out Object o) || o == null)
                {
                    cache[name] = o = Build(name);
                }
                return component ? ((GameObject)o).GetComponent(type) : o;
            }
            if (index.TryGetValue(name, out List<string> kinds))
            {
                foreach (string kind in kinds)
                {
                    Type t = FindType(kind);
                    if (t != null && type.IsAssignableFrom(t))
                    {
                        if (!cache.TryGetValue(kind + ":" + name, out Object o) || o == null)
                        {
                            cache[kind + ":" + name] = o = t == typeof(Texture2D) ? new Texture2D(64, 64)
                                : t == typeof(AudioClip) ? AudioClip.Create(name, 8000, 1, 8000, false, false)
                                : (Object)Activator.CreateInstance(t, true);
                            o.name = name;
                        }
                        return o;
                    }
                }
            }
            return null;
        }

        internal void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in cache.Values)
                {
                    EngineLoop.DestroyNow(o);
                }
            }
            cache.Clear();
        }

        // A class deriving from UnityEngine.Object, by its simple name, in any loaded assembly.
        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                found = all.FirstOrDefault(t => t != null && t.Name == name && !t.IsAbstract && typeof(Object).IsAssignableFrom(t));
                if (found != null)
                {
                    break;
                }
            }
            return types[name] = found;
        }

        GameObject Build(string name)
        {
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(PrefabFile(name)));
            var sets = new List<(Component, JsonElement)>();
            GameObject root = Node(doc.RootElement, null, sets);
            foreach ((Component c, JsonElement e) in sets)
            {
                Fill(c, e, root, name);
            }
            return root;
        }

        GameObject Node(JsonElement e, Transform parent, List<(Component, JsonElement)> sets)
        {
            var g = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("active", out JsonElement active))
            {
                g.active = active.GetBoolean();
            }
            if (parent != null)
            {
                g.transform.Attach(parent);
            }
            if (e.TryGetProperty("pos", out JsonElement pos))
            {
                g.transform.localPosition = (Vector3)Value(pos, typeof(Vector3), g, null);
            }
            if (e.TryGetProperty("scale", out JsonElement scale))
            {
                g.transform.localScale = (Vector3)Value(scale, typeof(Vector3), g, null);
            }
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Layout " + dir + ": no component type " + typeName);
                        continue;
                    }
                    sets.Add((t == typeof(Transform) ? g.transform : g.AddComponent(t), c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement c in children.EnumerateArray())
                {
                    Node(c, g.transform, sets);
                }
            }
            return g;
        }

        void Fill(object target, JsonElement e, GameObject root, string file)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                try
                {
                    if (!Set(target, p, root, file))
                    {
                        Debug.LogError("Layout " + file + ": " + target.GetType().Name + " has no member " + p.Name);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("Layout " + file + ": " + target.GetType().Name + "." + p.Name + ": " + (ex.InnerException ?? ex).Message);
                }
            }
        }

        bool Set(object target, JsonProperty p, GameObject root, string file)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(p.Name, Members) is FieldInfo f)
                {
                    f.SetValue(target, Value(p.Value, f.FieldType, root, file));
                    return true;
                }
                if (t.GetProperty(p.Name, Members) is PropertyInfo prop && prop.CanWrite)
                {
                    prop.SetValue(target, Value(p.Value, prop.PropertyType, root, file));
                    return true;
                }
            }
            return false;
        }

        object Value(JsonElement v, Type t, GameObject root, string file)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            }
            if (t == typeof(bool))
            {
                return v.GetBoolean();
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(v.GetDouble(), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Reference(v.GetString(), t, root, file);
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = t.IsArray ? Array.CreateInstance(et, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray())
                {
                    object o = Value(x, et, root, file);
                    if (t.IsArray)
                    {
                        list[i++] = o;
                    }
                    else
                    {
                        list.Add(o);
                    }
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                // Vector2/3/4, Color, Rect...: the constructor taking that many numbers.
                JsonElement[] a = v.EnumerateArray().ToArray();
                ConstructorInfo c = t.GetConstructors().First(k => k.GetParameters().Length == a.Length);
                return c.Invoke(c.GetParameters().Select((q, i) => Convert.ChangeType(a[i].GetDouble(), q.ParameterType)).ToArray());
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                Fill(o, v, root, file);
                return o;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t);
        }

        // "@a/b": the object at that path under the root (or the component of type t on it); any other name: an asset of this folder.
        object Reference(string s, Type t, GameObject root, string file)
        {
            if (!s.StartsWith("@"))
            {
                return Load(s, t);
            }
            Transform at = s.Length == 1 ? root.transform : root.transform.Find(s.Substring(1));
            object r = at == null ? null : t.IsAssignableFrom(typeof(GameObject)) ? at.gameObject : (object)at.gameObject.GetComponent(t);
            if (r == null)
            {
                Debug.LogError("Layout " + file + ": " + s + " has no " + t.Name);
            }
            return r;
        }
    }
}
