/*
 * Plays the game's sounds through AudioSource components built in Awake, one per AudioType value
 * and indexed by that value's integer, so the enum values must run from 0 to its count minus one.
 * Play and resume calls return early while sountOff is 1, but stop and pause calls always act.
 */
using System;
using UnityEngine;

/// <summary>
/// One sound source per AudioType on the boot object, so stopping a type stops whatever plays it.
/// Nothing plays while sountOff is 1.
/// </summary>
public class AudioCtrl : MonoBehaviour
{
    private static AudioCtrl sInstance;
    private AudioSource[] sources;

    public static AudioCtrl Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
        Array types = Enum.GetValues(typeof(AudioType));
        sources = new AudioSource[types.Length];
        foreach (AudioType type in types)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = new AudioClip { name = type.ToString() };
            // Only the two background tracks loop; every other type plays once per call.
            source.loop = type == AudioType.BGMNORMAL || type == AudioType.BGMBOSS;
            sources[(int)type] = source;
        }
    }

    public void PlaySfx(AudioType type)
    {
        if (DataCtrl.Instance.sountOff == 1)
        {
            return;
        }
        sources[(int)type].Play();
    }

    public void StopSfx(AudioType type)
    {
        sources[(int)type].Stop();
    }

    public void PlayBgm(AudioType type)
    {
        // Stopping both tracks first means switching between normal and boss music never leaves
        // two playing.
        StopBgm();
        PlaySfx(type);
    }

    public void StopBgm()
    {
        sources[(int)AudioType.BGMNORMAL].Stop();
        sources[(int)AudioType.BGMBOSS].Stop();
    }

    public void PauseBgm(AudioType type)
    {
        sources[(int)type].Pause();
    }

    public void ResumeBgm(AudioType type)
    {
        if (DataCtrl.Instance.sountOff == 1)
        {
            return;
        }
        sources[(int)type].UnPause();
    }
}
