/*
 * Keeps one audio manager alive across scenes: the first instance is kept by DontDestroyOnLoad,
 * and later copies destroy their own GameObject. The sound and music switches are stored in
 * PlayerPrefs as "True" or "False", reading as "True" when absent; the setters save the value and
 * mute the matching sources, and Awake applies the saved values at startup. Clips are loaded from
 * Resources by path and either replace the clip on one of two shared sources or play on a
 * temporary GameObject that is destroyed after the clip's length.
 */
using UnityEngine;

public class MrAudioManager : MonoBehaviour
{
    public static MrAudioManager Instance;

    public AudioSource bgAudio;
    public AudioSource normalAudio;
    public AudioSource otherAudio;

    public const string clip_bgm = "AudioClip/bgm";
    public const string clip_button = "AudioClip/UI";
    public const string clip_bounce = "AudioClip/反弹音效";
    public const string clip_gun = "AudioClip/开枪音效";
    public const string clip_death1 = "AudioClip/死亡音效";
    public const string clip_death2 = "AudioClip/死亡音效2";
    public const string clip_bomb = "AudioClip/bomb";
    public const string clip_coin = "AudioClip/coin";

    private bool isAudio;
    private bool isMusic;

    public bool IsAudio
    {
        get
        {
            // Compares against "True", so any other stored text reads as off.
            return PlayerPrefs.GetString("IsAudio", "True") == "True" ? true : false;
        }
        set
        {
            PlayerPrefs.SetString("IsAudio", value.ToString());
            // normalAudio and otherAudio follow this setter; one-shot sources read IsAudio when
            // they are created.
            normalAudio.mute = !value;
            otherAudio.mute = !value;
        }
    }

    public bool IsMusic
    {
        get
        {
            return PlayerPrefs.GetString("IsMusic", "True") == "True" ? true : false;
        }
        set
        {
            PlayerPrefs.SetString("IsMusic", value.ToString());
            bgAudio.mute = !value;
        }
    }
    // 在各个场景的开始处调用一次

    private void Awake()
    {
        // A later copy destroys its own GameObject and returns without replacing Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;

            // Only normalAudio gets a fallback source; bgAudio and otherAudio have to be assigned.
            if (normalAudio == null)
            {
                normalAudio = gameObject.AddComponent<AudioSource>();
            }

            DontDestroyOnLoad(this);

            bgAudio.mute = !IsMusic;
            normalAudio.mute = !IsAudio;
            otherAudio.mute = !IsAudio;
        }
    }


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBGM()
    {
        if (bgAudio != null)
        {
            if (bgAudio.isPlaying == false)
                bgAudio.Play();
        }
    }
    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBGM()
    {
        if (bgAudio != null)
        {
            if (bgAudio.isPlaying == true)
                bgAudio.Stop();
        }
    }

    /// <summary>
    /// 播放普通音效
    /// </summary>
    public void PlayNorAudioByName(string clip_name)
    {
        if (normalAudio != null)
        {
            // Setting the clip and calling Play cuts off whatever this source was playing, so
            // rapid calls keep only the latest sound; PlayOthAudioByName works the same way on its
            // own source.
            normalAudio.clip = Resources.Load<AudioClip>(clip_name);
            normalAudio.Play();
        }
    }

    /// <summary>
    /// 播放其他音效
    /// </summary>
    public void PlayOthAudioByName(string clip_name)
    {
        if (otherAudio != null)
        {
            otherAudio.clip = Resources.Load<AudioClip>(clip_name);
            otherAudio.Play();
        }
    }
    /// <summary>
    /// 播放复杂的音效（弹子球反弹，玩家受伤，子弹开火）
    /// </summary>
    public void PlayerPlayAudio(string clipSource)
    {
        // Each call creates its own GameObject, so overlapping sounds do not cut each other off;
        // it is destroyed after clip.length seconds.
        AudioSource playerAudio = new GameObject("PlayerAudio").AddComponent<AudioSource>();
        playerAudio.mute = !IsAudio;
        AudioClip clip;
        clip = Resources.Load<AudioClip>(clipSource);
        playerAudio.clip = clip;
        playerAudio.Play();
        Destroy(playerAudio.gameObject, clip.length);
    }

    public void PlayDeathAudio()
    {
        AudioSource playerAudio = new GameObject("DeathAudio").AddComponent<AudioSource>();
        playerAudio.mute = !IsAudio;
        AudioClip clip;
        // Integer Random.Range excludes the upper bound, so index is 1 or 2 with equal odds.
        int index = Random.Range(1, 3);
        if (index == 1)
        {
            clip = Resources.Load<AudioClip>(clip_death1);
        }
        else
        {
            clip = Resources.Load<AudioClip>(clip_death2);
        }

        playerAudio.clip = clip;
        playerAudio.Play();
        Destroy(playerAudio.gameObject, clip.length);
    }

}
