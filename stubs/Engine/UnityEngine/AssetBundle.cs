// Stands in for Unity's UnityEngine.AssetBundle: a bundle is a layout folder (<name>.json prefabs, index.json placeholders;
// see LayoutFolder) opened with CreateFromFile(folder path).
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        LayoutFolder folder;

        public static AssetBundle CreateFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { folder = new LayoutFolder(path), name = Path.GetFileName(path) } : null;
        }

        public bool Contains(string name)
        {
            return folder.Contains(name);
        }

        public Object Load(string name)
        {
            return folder.Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            return folder.Load(name, type);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            folder.Unload(unloadAllLoadedObjects);
            destroyed = true;
        }
    }
}
