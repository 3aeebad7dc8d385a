using UnityEngine;

/// <summary>
/// Music player on the "BGMSource" object. Works from the first call, even one made from another
/// object's Awake before this one has run.
/// </summary>
public class BGMController : MonoBehaviour
{
    private AudioSource audioSource;

    // AudioSourceの取得と保存済み音量の反映
    private AudioSource getAudioSource()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
            SetBGMVolume(SaveDataManager.BGMVolumeLoad());
        }
        return audioSource;
    }

    /// <summary>
    /// Loops the named clip from its start.
    /// </summary>
    public void PlayBGM(string _bgmName)
    {
        play(_bgmName, true);
    }

    public void NoLoopPlayBGM(string _bgmName)
    {
        play(_bgmName, false);
    }

    private void play(string _bgmName, bool _loop)
    {
        AudioSource source = getAudioSource();
        source.Stop();
        source.clip = Resources.Load<AudioClip>("BGM/" + _bgmName);
        source.loop = _loop;
        source.Play();
    }

    /// <summary>
    /// Level 0 to 9; 9 is full volume.
    /// </summary>
    public void SetBGMVolume(int _volume)
    {
        getAudioSource().volume = _volume / 9.0f;
    }
}
