using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game sound, on AudioSources of its own: one looping source for the background music and one
/// source per effect type. Effects follow LocalDataManager.IsSoundON and the music IsMusicON, also
/// when the settings change them; setAllVol scales both (voice chat ducks them) and leaves
/// MicPhoneCenter's own source alone.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioSource back;
    private Dictionary<SoundType, AudioSource> events = new Dictionary<SoundType, AudioSource>();
    private Dictionary<AudioSource, float> vols = new Dictionary<AudioSource, float>();
    private float allVol = 1f;

    void Awake()
    {
        instance = this;
        back = gameObject.AddComponent<AudioSource>();
        back.loop = true;
        vols[back] = 1f;
    }

    void Update()
    {
        bool music = LocalDataManager.IsMusicON && back.clip != null;
        if (music != back.isPlaying)
        {
            if (music)
                back.Play();
            else
                back.Stop();
        }
        if (!LocalDataManager.IsSoundON)
        {
            foreach (AudioSource s in events.Values)
            {
                if (s.isPlaying)
                    s.Stop();
            }
        }
    }

    /// <summary>
    /// Replaying a type restarts it. A looping effect (End) plays until the next PlayBack.
    /// </summary>
    public void PlayEvent(SoundType type, bool loop = false, float vol = 1f)
    {
        AudioClip clip = SoundData.Instance.GetClip(type);
        if (clip == null || !LocalDataManager.IsSoundON)
            return;
        AudioSource s;
        if (!events.TryGetValue(type, out s))
        {
            s = gameObject.AddComponent<AudioSource>();
            events.Add(type, s);
        }
        vols[s] = vol;
        s.clip = clip;
        s.loop = loop;
        s.volume = vol * allVol;
        s.Play();
    }

    /// <summary>
    /// Switches the background music; SoundType.None stops it.
    /// </summary>
    public void PlayBack(SoundType type)
    {
        foreach (AudioSource s in events.Values)
        {
            if (s.loop)
                s.Stop();
        }
        back.Stop();
        back.clip = type == SoundType.None ? null : SoundData.Instance.GetClip(type);
        if (back.clip != null && LocalDataManager.IsMusicON)
            back.Play();
    }

    public void setAllVol(float vol)
    {
        allVol = vol;
        foreach (KeyValuePair<AudioSource, float> kv in vols)
        {
            kv.Key.volume = kv.Value * vol;
        }
    }
}
