/*
 * When this log touches a collider named Terrain, the game is lost: GameOver runs, the lost-log
 * message shows and lr is disabled on every Rope.
 */
using UnityEngine;

public class Log : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "Terrain")
        {
            GameManager.instance.GameOver();
            GameManager.instance.lostLogMessage.SetActive(true);
            Rope[] ropes = FindObjectsOfType<Rope>();
            foreach(var rope in ropes)
            {
                rope.lr.enabled = false;
            }
        }
    }
}
