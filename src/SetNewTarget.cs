/*
 * When the player's TowController reports a coupled car, moves the task zone to newTarget and
 * activates that target object.
 */
using UnityEngine;

public class SetNewTarget : MonoBehaviour {

    [SerializeField]
    private Transform newTarget;
    private TowController tow;

    void Start () {
        tow = GameManager.instance.playerTransform.GetComponent<TowController>();
        // The handler ignores the name argument and runs on every coupling.
        tow.CarCoupled += (name) => {
            GameManager.instance.taskController.SetNewTarget(newTarget);
            newTarget.gameObject.SetActive(true);
        };
	}
}
