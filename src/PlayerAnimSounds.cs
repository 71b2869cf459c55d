/*
 * Through AudioManager, PlayTowSound stops the current clip and starts "hydraulic", while
 * StopTowSound only stops it.
 */
using UnityEngine;

public class PlayerAnimSounds : MonoBehaviour {

public void PlayTowSound()
{
AudioManager.instance.StopSoundClip();
AudioManager.instance.PlaySoundClip("hydraulic", true);
}

public void StopTowSound()
{
AudioManager.instance.StopSoundClip();
}

}
