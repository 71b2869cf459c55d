/*
 * Plays the menu's tap and buy clips as one-shots on one shared audio source, reached through the
 * inherited Instance lookup.
 */
using UnityEngine;

/// <summary>
/// Menu button sounds.
/// </summary>
public class TapSound : Singleton<TapSound>
{
    public AudioSource audioSource;
    public AudioClip tapClip;
    public AudioClip buyClip;

    public void PlayTapSound()
    {
        audioSource.PlayOneShot(tapClip);
    }

    public void PlayBuySound()
    {
        audioSource.PlayOneShot(buyClip);
    }
}
