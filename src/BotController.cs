using UnityEngine;

/// <summary>
/// Holds the bot cars, which sit under its own object.
/// </summary>
public class BotController : MonoBehaviour
{
    /// <summary>
    /// Switches the bot cars on once the player's car stands at the start.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
    }
}
