using System;
using System.Collections.Generic;
using Config.ConfigObj;

/// <summary>
/// Special ball icons: an IconConfig row gives the icon Id for the name in its Key.
/// </summary>
public class CheckIcon : Singleton<CheckIcon>
{
    private Dictionary<string, int> icons = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    public void Init()
    {
        icons.Clear();
        Dictionary<int, IconConfig> rows = IconConfig.Get();
        if (rows == null)
            return;
        foreach (IconConfig row in rows.Values)
        {
            icons[row.Key] = row.Id;
        }
    }

    /// <summary>
    /// 0 when no row names this player or team, so the default icon is kept.
    /// </summary>
    public int CheckIconWithName(string name)
    {
        int id;
        if (name != null && icons.TryGetValue(name.Trim(), out id))
            return id;
        return 0;
    }
}
