/*
 * Null-tolerant wrappers around Unity component and child lookups, used as a base by row classes
 * that wire up their widgets in constructors. Each helper returns null for a null input, so nested
 * calls such as Get<T>(Get(t, name)) yield null instead of throwing when a child is missing.
 */
using UnityEngine;

public class BaseItemUI
{
    public BaseItemUI() { }

    public virtual T Add<T>(GameObject obj) where T : Component
    {
        if (obj == null)
        {
            return null;
        }
        T result = obj.AddComponent<T>();
        return result;
    }

    public virtual T Add<T>(Transform trans) where T : Component
    {
        if (trans == null)
        {
            return null;
        }
        T result = trans.gameObject.AddComponent<T>();
        return result;
    }

    public virtual T Get<T>(GameObject obj) where T : Component
    {
        if (obj == null)
        {
            return null;
        }
        T result = obj.GetComponent<T>();
        return result;
    }

    public virtual T Get<T>(Transform trans) where T : Component
    {
        if (trans == null)
        {
            return null;
        }
        T result = trans.GetComponent<T>();
        return result;
    }

    /// <summary>
    /// Finds a direct child or a slash-separated path under trans, and returns null when nothing
    /// matches.
    /// </summary>
    public Transform Get(Transform trans, string name)
    {
        if (trans == null)
        {
            return null;
        }
        Transform result = trans.Find(name);
        return result;
    }
}
