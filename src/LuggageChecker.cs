/*
 * Calls GameOver when any object carrying a Cargo component leaves this trigger volume.
 */
using UnityEngine;

public class LuggageChecker : MonoBehaviour
{
    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.GetComponent<Cargo>())
        {
            GameManager.instance.GameOver();
        }    
    }
}
