/*
 * On the first entry by a Player-tagged collider, passes newTarget to the task controller, then
 * shows that target and hides this checkpoint; a null target leaves this one active.
 */
using UnityEngine;


public class Checkpoint : MonoBehaviour
{
    [SerializeField] public Transform newTarget;
    private bool reached = false;

    private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && !reached)
		{
			reached = true;
			GameManager.instance.taskController.SetNewTarget(newTarget);
			if(newTarget == null)
				return;
                    
			newTarget.gameObject.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
