// Stands in for the ResmgrNative resource manager's local version record: the resources' version (assets/ver.txt) and their file lists.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace LocalVersion
{
    public class VerInfo
    {
        string version;

        public string ver
        {
            get
            {
                if (version == null)
                {
                    string file = ResmgrNative.FullPath("ver.txt");
                    version = File.Exists(file) ? File.ReadAllText(file).Trim() : "0";
                }
                return version;
            }
        }

        public IEnumerable<ResInfo> GetResInfoList(string group)
        {
            string dir = ResmgrNative.FullPath(group);
            if (!Directory.Exists(dir))
            {
                return new ResInfo[0];
            }
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(Application.dataPath, f).Replace('\\', '/'))
                .OrderBy(p => p, System.StringComparer.Ordinal)
                .Select(p => new ResInfo(p))
                .ToList();
        }
    }

    public class ResInfo
    {
        public readonly string name;

        public ResInfo(string name)
        {
            this.name = name;
        }

        public void BeginLoadString(System.Action<string, string> onLoad)
        {
            ResmgrNative.Instance.BeginLoadString(name, onLoad);
        }
    }
}
