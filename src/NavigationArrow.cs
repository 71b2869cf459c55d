/*
 * Each frame, while a target is set, the arrow is levelled, turned toward the target's horizontal
 * direction at up to 80 degrees per second, then tilted 10 degrees about its local x axis. Passing
 * null to UpdateTarget stops the updates.
 */
using UnityEngine;

public class NavigationArrow : MonoBehaviour
{
    private Transform currentTarget = null;

    public void UpdateTarget(Transform newTarget)
    {
        currentTarget = newTarget;
    }

    private void Update()
    {
        if (currentTarget != null)
        {
            // Levelling first undoes the previous frame's 10-degree tilt, so the tilt never builds
            // up.
            Quaternion rot = Quaternion.FromToRotation(transform.up, Vector3.up);
            transform.rotation = rot * transform.rotation;

            var dir = Vector3.ProjectOnPlane(currentTarget.transform.position - transform.position, Vector3.up);

            dir.Normalize();
            var targetRotation = Quaternion.FromToRotation(transform.forward, dir) * transform.rotation;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * 80.0f);

            transform.rotation *= Quaternion.AngleAxis(-10, Vector3.right);
        }
    }
}
