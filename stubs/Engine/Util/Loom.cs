// Stands in for the common "Loom" main-thread dispatcher: queued actions run on the frame loop, RunAsync work on a worker thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static Loom current;
    static readonly object gate = new object();
    static readonly List<Action> actions = new List<Action>();
    static readonly List<KeyValuePair<float, Action>> delayed = new List<KeyValuePair<float, Action>>();
    readonly List<Action> running = new List<Action>();

    public static void Initialize()
    {
        if (current == null)
        {
            current = new GameObject("Loom").AddComponent<Loom>();
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (gate)
        {
            actions.Add(action);
        }
    }

    public static void QueueOnMainThread(Action action, float time)
    {
        if (time <= 0f)
        {
            QueueOnMainThread(action);
            return;
        }
        lock (gate)
        {
            delayed.Add(new KeyValuePair<float, Action>(Time.time + time, action));
        }
    }

    public static void RunAsync(Action a)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    public static void Clear()
    {
        lock (gate)
        {
            actions.Clear();
            delayed.Clear();
        }
    }

    void OnDestroy()
    {
        if (current == this)
        {
            Clear();
        }
    }

    void Update()
    {
        running.Clear();
        lock (gate)
        {
            running.AddRange(actions);
            actions.Clear();
            float now = Time.time;
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].Key <= now)
                {
                    running.Add(delayed[i].Value);
                    delayed.RemoveAt(i--);
                }
            }
        }
        foreach (Action action in running)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
