using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win panel shown when a mission ends well.
/// </summary>
public class WinScreen : MonoBehaviour
{
    public Text rewardText;

    /// <summary>
    /// Switches the panel on and writes the reward into its text.
    /// </summary>
    public void Show(int reward)
    {
        gameObject.SetActive(true);
        rewardText.text = reward.ToString();
    }
}
