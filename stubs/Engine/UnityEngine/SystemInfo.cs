// Stands in for Unity's UnityEngine.SystemInfo: a device id made once and kept in persistentDataPath.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        static string id, idDir;

        public static string deviceUniqueIdentifier
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (id != null && idDir == dir)
                {
                    return id;
                }
                string file = Path.Combine(dir, "device_id");
                string read = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
                if (read.Length == 0)
                {
                    // Unity derives this id from the device, but here a random GUID is made once
                    // and saved to a file.
                    read = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(file, read);
                }
                idDir = dir;
                return id = read;
            }
        }
    }
}
