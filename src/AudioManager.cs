/*
 * Persistent audio singleton: background music plays on the bgm_audio source, while one-shot clips
 * are loaded from Resources and played through AudioSource.PlayClipAtPoint at the main camera's
 * position. Enum values map to file names through AudioConfig's clipNames and bgmNames, and the
 * string overloads use the name directly. Every static entry point does nothing until an instance
 * has woken.
 */
using Dorrimex;
using Dorrimex.AD;
using System;
using UnityEngine;

public class AudioManager : GameBehaviour
{
    public enum BGM
    {
        Normal,
        Charm,
        Heart,
    }
    public enum Clip
    {
        暴击,
        下架,
        上架,
        箱子出现,
        开箱子,
        开门,
        垃圾桶,
        时光机,
        合成,
        抽奖,
        引导结束,
        玩家升级,
        获得Buff,
        获得物品,
        获得钻石,
        获得金币,
        会员界面,
        垃圾桶打开,
        按钮,
        切页,
        点击客人,
        小游戏失败,
        小游戏胜利,
        大热卖提示,
        小游戏开始,
        拍照分享,
        漫画音效,


    }

    public static AudioManager Instance;


    public AudioSource bgm_audio;
    public AudioSource clip_audio;
    /// <summary>
    /// Reads and writes bgm_audio directly, so that source must be assigned before this is used.
    /// </summary>
    public float bgmVolume
    {
        get
        {
            return bgm_audio.volume;
        }
        set
        {
            bgm_audio.volume = value;
        }
    }

    /// <summary>
    /// Affects only clip_audio; PlayClip uses its own volume argument instead.
    /// </summary>
    public float clipVolume
    {
        get
        {
            return clip_audio.volume;
        }
        set
        {
            clip_audio.volume = value;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Keeps the audio sources alive across scene loads so music can continue.
        DontDestroyOnLoad(gameObject);
    }
    protected override void Start()
    {
        base.Start();


    }





    public void Pause(bool isPause)
    {
        if(isPause)
            bgm_audio.Pause();
        else
            bgm_audio.UnPause();
    }
    public void Play()
    {
        bgm_audio.Play();
    }
    public void Stop()
    {
        bgm_audio.Stop();
    }

    public static void PlayClip(Clip clipType, float volume = 1.0f)
    {
        if(!Instance) return;
        AudioClip clip = GetClip(clipType);
        // A volume of zero or below takes the same branch as a missing clip and prints the
        // not-found message.
        if(clip && (volume > 0))
        {
            // Needs a camera tagged MainCamera, because the temporary source is placed at its
            // position.
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
        }
        else
        {
            print(string.Format("not find clip :{0} ", clipType));
        }
    }
    public static void PlayClip(string name, float volume = 1.0f)
    {
        if(!Instance) return;
        // Trim removes whitespace only at the two ends of the whole path, so the name "door "
        // resolves to "AudioClips/clips/door", while leading spaces in a name stay in place.
        string path = string.Format("AudioClips/clips/{0}", name);
        AudioClip clip = Resources.Load<AudioClip>(path.Trim());
        if(clip && (volume > 0))
        {
            AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position, volume);
        }
        else
        {
            print(string.Format("not find clip :{0} ", name));
        }
    }
    public static void PlayBGM(string name)
    {
        if(!Instance) return;
        string path = string.Format("AudioClips/bgms/{0}", name);
        AudioClip clip = Resources.Load<AudioClip>(path.Trim());
        if(clip)
        {
            // If the requested clip is already assigned, nothing changes, even if it was stopped;
            // only a different clip is swapped in and started from the beginning.
            if(Instance.bgm_audio.clip != clip)
            {
                Instance.bgm_audio.clip = clip;
                Instance.bgm_audio.Play();
            }
        }
        else
        {
            print(string.Format("not find clip :{0} ", name));
        }
    }

    public static void PlayBGM(BGM type)
    {
        if(!Instance) return;
        AudioClip clip = GetBGM(type);
        if(clip)
        {
            if(Instance.bgm_audio.clip != clip)
            {
                Instance.bgm_audio.clip = clip;
                Instance.bgm_audio.Play();
            }
        }
        else
        {
            print(string.Format("not find clip :{0} ", type));
        }
    }
    public static AudioClip GetClip(Clip type)
    {
        // An enum value with no entry in clipNames gives null, which PlayClip reports as not
        // found.
        if(AudioConfig.Instance.clipNames.ContainsKey(type))
        {
            string name = AudioConfig.Instance.clipNames[type];
            string path = string.Format("AudioClips/clips/{0}", name);
            return Resources.Load<AudioClip>(path.Trim());
        }
        return null;
    }

    public static AudioClip GetBGM(BGM type)
    {
        if(AudioConfig.Instance.bgmNames.ContainsKey(type))
        {
            string name = AudioConfig.Instance.bgmNames[type];
            string path = string.Format("AudioClips/bgms/{0}", name);
            return Resources.Load<AudioClip>(path.Trim());
        }
        return null;
    }
}
