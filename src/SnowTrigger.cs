/*
 * Sets GameManager.instance.inDirt while a Player-tagged collider is inside this trigger and
 * clears it when the collider leaves.
 */
using UnityEngine;

public class SnowTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        GameManager.instance.inDirt = true;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        // Stay re-sets the flag on each physics step, so it turns true again if something else
        // cleared it while the player is still inside.
        GameManager.instance.inDirt = true;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        GameManager.instance.inDirt = false;
    }
}
