using UnityEngine;

/// <summary>
/// Plays the game's named sounds.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip[] clips;
    [Tooltip("Plays the one-shot sounds")]
    public AudioSource soundSource;
    [Tooltip("Plays the clip started by PlaySoundClip")]
    public AudioSource clipSource;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays the named clip once.
    /// </summary>
    public void PlaySound(string clipName)
    {
        soundSource.PlayOneShot(FindClip(clipName));
    }

    /// <summary>
    /// Plays the named clip on its own source, looping if asked.
    /// </summary>
    public void PlaySoundClip(string clipName, bool loop)
    {
        clipSource.clip = FindClip(clipName);
        clipSource.loop = loop;
        clipSource.Play();
    }

    public void StopSoundClip()
    {
        clipSource.Stop();
    }

    AudioClip FindClip(string clipName)
    {
        return System.Array.Find(clips, clip => clip.name == clipName);
    }
}
