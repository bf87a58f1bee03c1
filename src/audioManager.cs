/*
 * Plays game audio through four AudioSources added to one object, so background music, one-shot
 * effects, looping effects and cat sounds can each be started or stopped without cutting the
 * others. GetInstance creates that object on first use, and Awake stores the instance and builds
 * the sources before anything can play. Every play call loads its clip from Resources by path.
 */
using UnityEngine;

/// <summary>
/// 声音：背景音乐、音效、循环音效、猫的音效各用一个 AudioSource
/// </summary>
public class audioManager : MonoBehaviour
{
    const string mainMusicPath = "music/bg";
    static audioManager instance;
    AudioSource music;
    AudioSource effect;
    AudioSource loopEffect;
    AudioSource catEffect;

    /// <summary>
    /// AddComponent runs Awake straight away, and Awake sets instance, so the return below already
    /// gets the new component.
    /// </summary>
    public static audioManager GetInstance()
    {
        if (instance == null)
        {
            new GameObject("audioManager").AddComponent<audioManager>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        music = gameObject.AddComponent<AudioSource>();
        effect = gameObject.AddComponent<AudioSource>();
        loopEffect = gameObject.AddComponent<AudioSource>();
        catEffect = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        loopEffect.loop = true;
    }

    /// <summary>
    /// Setting a new clip and calling Play restarts the source, so a second call on the same source
    /// cuts off the sound before it.
    /// </summary>
    void play(AudioSource source, string path)
    {
        source.clip = Resources.Load<AudioClip>(path);
        source.Play();
    }

    public void PlayMainMuisc(string path = null)
    {
        play(music, path ?? mainMusicPath);
    }

    public void stopMainMusic()
    {
        music.Stop();
    }

    /// <summary>
    /// Plays the clip already in the music source again, from its start.
    /// </summary>
    public void ReStartMainMusic()
    {
        music.Play();
    }

    public void PlayButtonClick()
    {
        PlaySoundEffect("music/btnCommon");
    }

    public void PlaySoundEffect(string path, bool loop = false)
    {
        play(loop ? loopEffect : effect, path);
    }

    /// <summary>
    /// Loop is set on every call because catEffect keeps whatever value the previous call left.
    /// </summary>
    public void PlayCatEffect(string path, bool loop)
    {
        catEffect.loop = loop;
        play(catEffect, path);
    }

    /// <summary>
    /// The looping source keeps running here; StopLoopSoundEffect stops it.
    /// </summary>
    public void StopSoundEffect()
    {
        effect.Stop();
        catEffect.Stop();
    }

    public void StopLoopSoundEffect()
    {
        loopEffect.Stop();
    }
}
