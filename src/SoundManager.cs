/*
 * Plays background music with a fade through one AudioSource and one-shot effects through another,
 * both assigned in the Inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public UnityEngine.AudioSource bgSource;
    public UnityEngine.AudioSource clipSource;

    public static SoundManager instance;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 播放背景音乐
    public void PlayBg(UnityEngine.AudioClip clip)
    {
        // When the clip is already set, nothing restarts and no fade runs.
        if (bgSource.clip == clip) return;
        // A fade still running is stopped, so only one fade drives the volume.
        StopCoroutine("DampPlayBg");
        StartCoroutine("DampPlayBg", clip);
    }

    public void PlayBg(string clipName)
    {
        // The string overload compares clip names and loads from the Sound/Bgm folder only when
        // the names differ.
        if (bgSource.clip && bgSource.clip.name == clipName) return;
        var clip = (AudioClip)Resources.Load("Sound/Bgm/" + clipName);
        StopCoroutine("DampPlayBg");
        StartCoroutine("DampPlayBg", clip);
    }

    /// <summary>
    /// Fades down over 50 fixed steps, swaps the clip, then fades up over 50 steps. With a 0.02 s
    /// fixed step, each step changes the volume by 0.014, so 50 steps move it by 0.7: from 1 down
    /// to 0.3 and back to 1.
    /// </summary>
    IEnumerator DampPlayBg(UnityEngine.AudioClip clip)
    {

        for (int i = 0; i < 50; i++)
        {
            bgSource.volume -= Time.fixedDeltaTime * 0.7f;
            yield return new WaitForFixedUpdate();
        }

        bgSource.clip = clip;
        bgSource.Play();

        for (int i = 0; i < 50; i++)
        {
            bgSource.volume += Time.fixedDeltaTime * 0.7f;
            yield return new WaitForFixedUpdate();
        }
    }
    #endregion

    #region 播放音效
    public void PlayClip(UnityEngine.AudioClip clip)
    {
        if (clipSource.mute) return;
        // PlayOneShot lets effects overlap on the same source; while the source is muted the call
        // is skipped.
        clipSource.PlayOneShot(clip);
    }

    public void PlayClip(string clipName, float delayTime = 0)
    {
        if (clipSource.mute) return; ;
        // The clip is loaded from the Sound/Clip folder only after the delay, inside
        // DelayPlayClip.
        StartCoroutine(DelayPlayClip(clipName, delayTime));
    }

    IEnumerator DelayPlayClip(string clipName, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        clipSource.PlayOneShot((AudioClip)Resources.Load("Sound/Clip/" + clipName));
    }
    #endregion

}
