// Stands in for NGUI's EventDelegate: a callback (a delegate, or a method named on a MonoBehaviour) kept in event lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;
    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call?.Target as MonoBehaviour;
        mMethodName = call?.Method.Name;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    // As in NGUI, a callback on a MonoBehaviour that has been destroyed is no longer valid.
    public bool isValid
    {
        get { return mTarget is null ? mCallback != null : mTarget != null && !string.IsNullOrEmpty(mMethodName); }
    }

    public bool Execute()
    {
        if (!isValid)
        {
            return false;
        }
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            // Only a method that takes no arguments is looked up here, walking up the base types;
            // NGUI's EventDelegate can also call a method with parameters, passing the values set
            // on the delegate.
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m != null)
            {
                m.Invoke(mTarget, null);
                return true;
            }
        }
        Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback c)
        {
            return mCallback != null ? mCallback.Equals(c) : ReferenceEquals(mTarget, c.Target) && mMethodName == c.Method.Name;
        }
        if (obj is EventDelegate d)
        {
            return mCallback != null ? mCallback.Equals(d.mCallback) : ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
        }
        return false;
    }

    /// <summary>
    /// The hash here comes from the callback or the method name, whereas NGUI's EventDelegate gives
    /// every instance one shared hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode();
    }

    // Runs every delegate of the list; an exception is logged and the rest still run (NGUI on a device).
    // One-shot delegates are removed after their run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError((ex.InnerException ?? ex).ToString());
                }
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        return Add(list, callback, false);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        // A null list throws NullReferenceException here; NGUI's Add logs a warning and returns
        // null instead.
        EventDelegate found = list.Find(d => d != null && d.Equals(callback));
        if (found != null)
        {
            return found;
        }
        EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }
}
