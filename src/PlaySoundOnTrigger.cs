using UnityEngine;

public class PlaySoundOnTrigger : MonoBehaviour
{

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public PlaySoundOnTrigger()
{
}

}
