/*
 * Hides this object's MeshRenderer while a Player-tagged collider is inside its trigger and shows
 * it again on exit, using the renderer cached in Start.
 */
using UnityEngine;

public class PlayerCloseToTarget : MonoBehaviour {

    private MeshRenderer mesh;

    void Start()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            mesh.enabled = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            mesh.enabled = true;
        }
    }
}
