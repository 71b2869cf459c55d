/*
 * Helper active only in debug builds. Teleport puts the player car at the current task's finish
 * position.
 */
using UnityEngine;


public class TeleportToFinish : MonoBehaviour
{
    public GameObject player;


    private void Start()
	{
        gameObject.SetActive(Debug.isDebugBuild);
    }


	public void Teleport()
    {
        GameManager.instance.playerTransform.position = GameManager.instance.taskController.currentTask.finishPosition.position;
    }
}
