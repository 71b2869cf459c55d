/*
 * When a Player-tagged collider enters this trigger, tells the task controller that the mission is
 * complete.
 */
using UnityEngine;

public class FinishMission : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("1");
        if (other.tag == "Player")
        {
            Debug.Log("2");
            GameManager.instance.taskController.CompleteMission();
        }
    }
}
