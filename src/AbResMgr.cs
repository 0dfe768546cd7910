using UnityEngine;

/// <summary>
/// Loads assets by name from an asset bundle.
/// </summary>
public static class AbResMgr
{
    /// <summary>
    /// A new instance of the named prefab, or null when the bundle lacks it.
    /// </summary>
    public static GameObject GetGameObj(AssetBundle ab, string name)
    {
        Object prefab = ab.Load(name);
        return prefab == null ? null : Object.Instantiate(prefab) as GameObject;
    }

    /// <summary>
    /// The named asset itself (not a copy), or null when the bundle lacks it or it is not a T.
    /// </summary>
    public static T GetResouse<T>(AssetBundle ab, string name) where T : Object
    {
        if (ab == null || !ab.Contains(name))
            return null;
        return ab.Load(name, typeof(T)) as T;
    }
}
