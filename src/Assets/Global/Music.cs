/*
 * Music player that survives scene loads and registers itself as the static MusicManager in Start,
 * so MusicManager is null until Start runs. Stop also clears the clip, so CurrentMusic then
 * returns null.
 */
using UnityEngine;

public class Music : MonoBehaviour {

    public static Music MusicManager;
    public AudioClip MusicClip;

    AudioSource _audio;

    void Start()
    {
        DontDestroyOnLoad(this);

        _audio = GetComponent<AudioSource>();

        MusicManager = this;
    }

    public AudioClip CurrentMusic()
    {
        return _audio.clip;
    }

    public void PlayMusic()
    {
        _audio.clip = MusicClip;
        _audio.Play();
    }

    public bool IsPlaying()
    {
        return _audio.isPlaying;
    }

    public void Stop()
    {
        _audio.Stop();
        _audio.clip = null;
    }
}
