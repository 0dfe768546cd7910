// Stands in for the ResmgrNative hot-update resource manager: serves the files under Application.dataPath, running its loads and callbacks on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResmgrNative : MonoBehaviour
{
    public class TaskState
    {
        public void Clear()
        {
        }
    }

    static ResmgrNative instance;
    readonly Queue<Action> tasks = new Queue<Action>();
    readonly List<Action> waiters = new List<Action>();

    public static ResmgrNative Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ResmgrNative").AddComponent<ResmgrNative>();
            }
            return instance;
        }
    }

    public TaskState taskState { get; } = new TaskState();
    public LocalVersion.VerInfo verLocal { get; } = new LocalVersion.VerInfo();

    public void BeginLoadString(string path, Action<string, string> onLoad)
    {
        Enqueue(() => onLoad(File.ReadAllText(FullPath(path)), path));
    }

    public void LoadAssetBundleFromCache(string path, string tag, Action<AssetBundle, string> onLoad)
    {
        Enqueue(() => onLoad(AssetBundle.CreateFromFile(FullPath(path)), tag));
    }

    public void WaitForTaskFinish(Action finish)
    {
        waiters.Add(finish);
    }

    public static string FullPath(string path)
    {
        return Path.Combine(Application.dataPath, path);
    }

    void Enqueue(Action task)
    {
        tasks.Enqueue(task);
    }

    void Update()
    {
        while (tasks.Count > 0)
        {
            Action task = tasks.Dequeue();
            task();
        }
        if (waiters.Count > 0)
        {
            Action[] done = waiters.ToArray();
            waiters.Clear();
            foreach (Action finish in done)
            {
                finish();
            }
        }
    }
}
