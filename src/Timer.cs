using UnityEngine;

/// <summary>
/// The mission timer; ReversTimer switches it on when the countdown ends.
/// </summary>
public class Timer : MonoBehaviour
{
    public void TurnOff()
    {
        enabled = false;
    }
}
