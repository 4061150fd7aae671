/*
 * Loads a named clip from Resources under "Audio/" and plays it one-shot, adding the AudioSource
 * on first use; a name with no clip plays nothing.
 */
using UnityEngine;

/// <summary>
/// 音效播放：按名字播放 Resources/Audio 下的音效
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource audioSource;

    public void PlayAudio(string name)
    {
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        AudioClip tempClip = Resources.Load<AudioClip>("Audio/" + name);
        if (tempClip != null)
        {
            audioSource.PlayOneShot(tempClip);
        }
    }
}
