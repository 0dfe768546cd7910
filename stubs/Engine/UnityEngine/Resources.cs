// Stands in for Unity's UnityEngine.Resources: loads from the layout folder Application.dataPath/Resources
// (<path>.json prefabs, index.json placeholders; see LayoutFolder).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static LayoutFolder folder;

        static LayoutFolder Folder
        {
            get
            {
                string dir = Path.Combine(Application.dataPath, "Resources");
                if (folder == null || folder.dir != dir)
                {
                    folder = new LayoutFolder(dir);
                }
                return folder;
            }
        }

        public static Object Load(string path)
        {
            return Folder.Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return Folder.Load(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Folder.Load(path, typeof(T)) as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, while Unity frees the assets that are no longer
            // referenced.
            return new AsyncOperation();
        }

        internal static void Reset()
        {
            folder = null;
        }
    }
}
