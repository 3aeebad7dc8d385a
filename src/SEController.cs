using UnityEngine;

/// <summary>
/// Sound effect player on the "SESource" object.
/// </summary>
public class SEController : MonoBehaviour
{
    private AudioSource audioSource;

    // AudioSourceの取得と保存済み音量の反映
    private AudioSource getAudioSource()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
            SetSEVolume(SaveDataManager.SEVolumeLoad());
        }
        return audioSource;
    }

    /// <summary>
    /// Plays the named effect once, over whatever is already playing.
    /// </summary>
    public void PlaySE(string _seName)
    {
        getAudioSource().PlayOneShot(Resources.Load<AudioClip>("SE/" + _seName));
    }

    /// <summary>
    /// Level 0 to 9; 9 is full volume.
    /// </summary>
    public void SetSEVolume(int _volume)
    {
        getAudioSource().volume = _volume / 9.0f;
    }
}
