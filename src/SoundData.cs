using System.Collections.Generic;
using UnityEngine;
using Config.ConfigObj;

/// <summary>
/// Sound table: each SoundConfig row maps a SoundType (Id) to a clip name (Res). A clip loads on
/// first use, from the UI bundle once UICenter holds it, else from Resources "Sound/"; a clip found
/// in neither stays null and plays nothing.
/// </summary>
public class SoundData : Singleton<SoundData>
{
    private Dictionary<SoundType, string> names = new Dictionary<SoundType, string>();
    private Dictionary<SoundType, AudioClip> clips = new Dictionary<SoundType, AudioClip>();

    public void Init()
    {
        names.Clear();
        clips.Clear();
        Dictionary<int, SoundConfig> rows = SoundConfig.Get();
        if (rows == null)
            return;
        foreach (SoundConfig row in rows.Values)
        {
            names[(SoundType)row.Id] = row.Res;
        }
    }

    public AudioClip GetClip(SoundType type)
    {
        AudioClip clip;
        string res;
        if (clips.TryGetValue(type, out clip) || !names.TryGetValue(type, out res))
            return clip;
        // Init runs before the UI bundle is loaded, so nothing is looked up until a sound is played.
        if (UICenter.instance != null && UICenter.instance.abRes != null)
            clip = AbResMgr.GetResouse<AudioClip>(UICenter.instance.abRes, res);
        if (clip == null)
            clip = Resources.Load<AudioClip>(GameDefine.SOUNDPATH + res);
        if (clip != null)
            clips[type] = clip;
        return clip;
    }
}
