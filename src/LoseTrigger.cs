/*
 * A trigger that calls GameManager.GameOver when a Player-tagged collider enters it.
 */
using UnityEngine;

public class LoseTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Player")
        {

            GameManager.instance.GameOver();
        }
    }
}
