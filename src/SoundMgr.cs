/*
 * Lazily created audio singleton: the first Instance access instantiates the SoundMgr prefab from
 * Resources and keeps it across scene loads. Clips are loaded from Resources by folder prefix and
 * cached by path. Two music sources fade in and out with DOTween, and two effect sources play
 * one-shots. Every play call checks the music or sound flag on GlobalData first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundMgr : MonoBehaviour
{
    private const string soundPath = "AudioClip/";
    private const string musicPath = "AudioClip/Music/";
    private const string animalPath = "AudioClip/Animals/";
    public AudioSource bgMusic1;
    public AudioSource bgMusic2;
    public AudioSource audioSrc1;
    public AudioSource audioSrc2;
    private AudioClip bgMu1;
    private static SoundMgr instance;
    public static SoundMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // instance is only assigned here, from the prefab loaded from Resources.
                GameObject _instance = Instantiate(Resources.Load("SoundMgr")) as GameObject;
                instance = _instance.GetComponent<SoundMgr>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Keyed by full resource path; a missing clip is cached as null, so the load is not retried
    /// but the error is logged on every request.
    /// </summary>
    Dictionary<string, AudioClip> clipDictionary = new Dictionary<string, AudioClip>();

    [Range(0f, 1f)]
    public float volume = 1f;

    //读取音频文件 
    private AudioClip getClip(string path)
    {
        if (clipDictionary.ContainsKey(path) == false)
        {
            AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
            clipDictionary.Add(path, clip);
        }
        if (clipDictionary[path] == null)
        {
            Debug.LogError("音效 " + path + " 不存在");
        }
        return clipDictionary[path];
    }
    //音效数据 
    public AudioClip GetSound(string clipName)
    {
        return getClip(soundPath + clipName);
    }
    //音乐数据 
    public AudioClip GetMusic(string clipName)
    {
        return getClip(musicPath + clipName);
    }
    //动物音频数据
    public AudioClip GetAnimal(string clipName)
    {
        // e.g. "cat" loads "AudioClip/Animals/sfx_cat".
        return getClip(animalPath + "sfx_" + clipName);
    }

    public void PlayMusic1(string clipName,bool isUI=false)
    {
        if (!GlobalData.Instance.IsMusicOn)
        {
            return;
        }
        bgMusic1.clip = GetMusic(clipName);
        // Only a stopped source is restarted from volume 0; one that is already playing, including
        // one faded to silence by StopMusic1, just fades back up.
        if (!bgMusic1.isPlaying)
        {
            bgMusic1.volume = 0;
            bgMusic1.Play();
        }
        // UI music fades to a fixed 0.5 over 1 s after a 1 s delay; other music fades to volume
        // over 0.5 s after 0.2 s.
        if (isUI)
        {
            bgMusic1.DOFade(0.5f, 1).SetDelay(1);
        }
        else
        {
            bgMusic1.DOFade(volume, 0.5f).SetDelay(0.2f);
        }
    }
    /// <summary>
    /// 关闭背景音乐1
    /// </summary>
    public void StopMusic1()
    {
        // Fades to silence without stopping the source, so it keeps playing at volume 0.
        bgMusic1.DOFade(0, 0.5f);
    }
    public void PlayMusic2(string clipName)
    {
        if (!GlobalData.Instance.IsMusicOn)
        {
            return;
        }
        bgMusic2.clip = GetMusic(clipName);
        if (!bgMusic2.isPlaying)
        {
            bgMusic2.volume = 0;
            bgMusic2.Play();
        }
        bgMusic2.DOFade(volume, 0.5f).SetDelay(0.2f);
    }

    public void StopMusic2()
    {
        bgMusic2.DOFade(0, 0.5f);
    }


    /// <summary>
    /// 播放动物音效
    /// </summary>
    /// <param name="clipName"></param>
    public void PlayAnimal(string clipName)
    {
        if (!GlobalData.Instance.IsSoundOn)
        {
            return;
        }
        // PlayOneShot lets clips overlap on one source, scaled by volume; animal and general
        // sounds share audioSrc1.
        audioSrc1.PlayOneShot(GetAnimal(clipName), volume);
    }
    /// <summary>
    /// 播放音效1
    /// </summary>
    /// <param name="clipName"></param>
    public void PlaySound1(string clipName)
    {
        if (!GlobalData.Instance.IsSoundOn)
        {
            return;
        }
        audioSrc1.PlayOneShot(GetSound(clipName), volume);
    }
    public void PlaySound2(string clipName)
    {
        if (!GlobalData.Instance.IsSoundOn)
        {
            return;
        }
        audioSrc2.PlayOneShot(GetSound(clipName), volume);
    }
    public void StopSound2()
    {
        if (!GlobalData.Instance.IsSoundOn)
        {
            return;
        }
        // Stop also cuts any one-shots still playing on this source; nothing is stopped while
        // sound is off.
        if (audioSrc2.isPlaying)
        {
            audioSrc2.Stop();
        }
    }

    /// <summary>
    /// 播放UI音效
    /// </summary>
    public void PlayBtnSound()
    {
        PlaySound1("sfx_button_general_v01");
    }
}
