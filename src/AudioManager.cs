/*
 * Plays music on one shared AudioSource and each sound effect on its own AudioSource added at play
 * time, tracked in a list of EffectAudio records. Instance lazily finds or creates the GameManager
 * object and attaches this component, the music source and the list, so the other members assume
 * the manager was made through it. Effects can be paused, resumed or stopped by clip or by
 * resource path. Update later destroys sources that have stopped and are not paused. Volume and
 * on/off settings apply to new sounds and, through the property setters, to sounds already
 * playing; a scene change stops everything.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// 常用音乐
    /// </summary>
    private AudioSource _musicSource;
    /// <summary>
    /// 存储音效
    /// </summary>
    private System.Collections.Generic.List<EffectAudio> _effectAudios;
    /// <summary>
    /// 音乐管理类唯一标识
    /// </summary>
    private static AudioManager _instance;
    /// <summary>
    /// 音效大小
    /// </summary>
    private float _soundVolume = 1;
    /// <summary>
    /// 音乐大小
    /// </summary>
    private float _musicVolume = 1;

    /// <summary>
    /// When false, effects start muted, and the SoundSwitch setter stops all running ones.
    /// </summary>
    private bool soundSwitch = true;

    /// <summary>
    /// Copied into _musicSource.mute by the MusicSwitch setter.
    /// </summary>
    private bool musicSwitch = true;

    private class EffectAudio
    {
        /// <summary>
        /// Resource path, set only by PlayEffectFromRes; effects started from a clip keep null
        /// here, so the string-based Pause, Resume and Stop never match them.
        /// </summary>
        public string key;
        public bool loop;
        // A paused source reports not playing; this keeps Update from removing it.
        public bool paused;
        /// <summary>
        /// A component added to the manager's GameObject for each effect; Update destroys it when
        /// the effect ends.
        /// </summary>
        public AudioSource source;
    }

    /// <summary>
    /// 音效大小
    /// </summary>
    public float SoundVolume
    {
        set
        {
            _soundVolume = value;

            // All live effects get the new volume, including ones started with an explicit volume
            // argument.
            foreach (var item in _effectAudios)
            {
                item.source.volume = value;
            }
        }

        get
        {
            return _soundVolume;
        }
    }

    /// <summary>
    /// 音乐大小
    /// </summary>
    public float MusicVolume
    {
        set
        {
            _musicVolume = value;
            _musicSource.volume = value;

        }
        get
        {
            return _musicVolume;
        }
    }

    /// <summary>
    /// 得到管理类唯一实例
    /// </summary>
    /// <returns></returns>
    public static AudioManager Instance()
    {
        // Unity's bool test on a destroyed component is false, so a destroyed instance is
        // recreated as well.
        if (!_instance)
        {
            // Reuses an object named GameManager when one exists, so the audio manager lives
            // alongside the other managers there.
            GameObject gameManager = GameObject.Find("GameManager");
            if (gameManager == null)
            {
                gameManager = new GameObject("GameManager");
            }
            _instance = gameManager.AddComponent<AudioManager>();
            // This source is reserved for music; each effect gets a further AudioSource on the
            // same object.
            _instance._musicSource = gameManager.AddComponent<AudioSource>();
            _instance._effectAudios = new System.Collections.Generic.List<EffectAudio>();
        }
        return _instance;
    }

    private void Awake()
    {
        // Awake runs inside AddComponent, before Instance sets the fields, which is why the stop
        // methods the handler calls check for null.
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    private void SceneManager_activeSceneChanged(Scene oldScene, Scene newScene)
    {
        // Stopped effects are not removed here; Update destroys them on the following frames
        // because they are neither playing nor paused.
        this.StopMusic();
        this.StopAllEffect();
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="isLoop"></param>
    public void PlayMusic(AudioClip clip, bool isLoop = true)
    {
        _musicSource.clip = clip;
        _musicSource.loop = isLoop;
        _musicSource.volume = MusicVolume;
        // The music is muted rather than skipped, so turning MusicSwitch back on makes the running
        // track audible without restarting it.
        _musicSource.mute = !MusicSwitch;
        _musicSource.Play();
    }

    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="path"></param>
    public void PlayMusicFromRes(string path, bool isLoop)
    {
        // Resources.Load returns null when nothing matches the path, which leaves the source with
        // no clip.
        _musicSource.clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        _musicSource.loop = isLoop;
        _musicSource.volume = MusicVolume;
        _musicSource.mute = !MusicSwitch;
        _musicSource.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path"></param>
    public void PlayEffect(AudioClip clip, bool isLoop = false)
    {
        EffectAudio audio = new EffectAudio();
        audio.source = this.gameObject.AddComponent<AudioSource>();
        audio.source.clip = clip;
        audio.loop = isLoop;
        // Starts at the shared effect volume; the overload below takes a per-call volume instead,
        // which a later SoundVolume change overrides.
        audio.source.volume = SoundVolume;
        audio.source.loop = isLoop;
        audio.source.mute = !SoundSwitch;
        audio.source.Play();
        _effectAudios.Add(audio);
    }

    public void PlayEffect(AudioClip clip, bool isLoop, float volume)
    {
        EffectAudio audio = new EffectAudio();
        audio.source = this.gameObject.AddComponent<AudioSource>();
        audio.source.clip = clip;
        audio.loop = isLoop;
        audio.source.volume = volume;
        audio.source.loop = isLoop;
        audio.source.mute = !SoundSwitch;
        audio.source.Play();
        _effectAudios.Add(audio);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path"></param>
    public void PlayEffectFromRes(string path, bool isLoop, float volume)
    {
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        EffectAudio audio = new EffectAudio();
        // Storing the path lets the string overloads of Pause, Resume and Stop find this effect.
        audio.key = path;
        audio.loop = isLoop;
        audio.source = this.gameObject.AddComponent<AudioSource>();
        if (clip == null)
        {
            clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        }
        audio.source.clip = clip;
        audio.source.volume = volume;
        audio.source.loop = isLoop;
        audio.source.mute = !SoundSwitch;
        audio.source.Play();
        _effectAudios.Add(audio);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path"></param>
    public void PlayEffectFromRes(string path, bool isLoop = false)
    {
        EffectAudio audio = new EffectAudio();
        audio.key = path;
        audio.loop = isLoop;
        audio.source = this.gameObject.AddComponent<AudioSource>();
        AudioClip clip = Resources.Load(path, typeof(AudioClip)) as AudioClip;
        audio.source.clip = clip;
        audio.source.volume = SoundVolume;
        audio.source.loop = isLoop;
        audio.source.mute = !SoundSwitch;
        audio.source.Play();
        _effectAudios.Add(audio);
    }
    public void PauseEffect(AudioClip clip)
    {
        foreach (var item in _effectAudios)
        {
            // Every effect playing this clip matches, so overlapping plays of the same clip are
            // paused together.
            if (item.source.clip == clip)
            {
                item.source.Pause();
                // The flag keeps Update from treating the paused source as finished.
                item.paused = true;
            }
        }
    }
    public void PauseEffect(string clip)
    {
        foreach (var item in _effectAudios)
        {
            if (item.key == clip)
            {
                item.source.Pause();
                item.paused = true;
            }
        }
    }
    public void ResumeEffect(AudioClip clip)
    {
        foreach (var item in _effectAudios)
        {
            if (item.source.clip == clip)
            {
                item.source.UnPause();
                item.paused = false;
            }
        }
    }
    public void ResumeEffect(string clip)
    {
        foreach (var item in _effectAudios)
        {
            if (item.key == clip)
            {
                item.source.UnPause();
                item.paused = false;
            }
        }
    }
    public void StopEffect(string clip)
    {
        foreach (var item in _effectAudios)
        {
            if (item.key == clip)
            {
                item.source.Stop();
                // Clearing paused lets Update remove the stopped effect; this is also how a
                // looping effect gets removed, since it never ends on its own.
                item.paused = false;
            }
        }
    }
    public void StopEffect(UnityEngine.AudioClip clip)
    {
        foreach (var item in _effectAudios)
        {
            if (item.source.clip == clip)
            {
                item.source.Stop();
                item.paused = false;
            }
        }
    }
    /// <summary>
    /// 停止音乐
    /// </summary>
    public void StopMusic()
    {
        if (_musicSource != null)
        {
            _musicSource.Stop();
        }

    }

    /// <summary>
    /// 停止所有的音效
    /// </summary>
    public void StopAllEffect()
    {
        // The list is null until Instance creates it, which matters when a scene change fires
        // during AddComponent.
        if (_effectAudios != null)
        {
            foreach (var item in _effectAudios)
            {
                item.source.Stop();
                item.paused = false;
            }
        }
    }
    public bool SoundSwitch
    {
        set
        {
            soundSwitch = value;
            // Turning sound off stops running effects outright; turning it back on affects only
            // effects started afterwards.
            if (value == false)
            {
                StopAllEffect();
            }
        }
        get
        {
            return soundSwitch;
        }
    }

    public bool MusicSwitch
    {
        set
        {
            musicSwitch = value;
            // Applied at once to the current track; PlayMusic also reapplies it on every start.
            _musicSource.mute = !musicSwitch;
        }
        get
        {
            return musicSwitch;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_effectAudios == null) return;
        for (int i = 0; i < _effectAudios.Count; i++)
        {
            // Removes at most one finished effect per frame, since breaking avoids indexing past
            // the shortened list. Paused effects stay until resumed or stopped.
            if (!_effectAudios[i].source.isPlaying && !_effectAudios[i].paused)
            {
                // Destroy removes the AudioSource component at the end of the frame, while the
                // record leaves the list immediately.
                Destroy(_effectAudios[i].source);
                _effectAudios.Remove(_effectAudios[i]);
                break;
            }
        }
    }
}
