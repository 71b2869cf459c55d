/*
 * Damps sudden velocity jumps on an inspector-assigned rigidbody using the same two-stage rule as
 * KostilBody, without the spin cap, evacuation easing or trailer freezing. The coroutine started
 * in OnEnable runs one pass every two physics steps.
 */
using System.Collections;
using UnityEngine;

public class kostilBody : MonoBehaviour
{
    /// <summary>
    /// Must be set in the inspector; nothing in this class looks it up, and the coroutine reads it
    /// on its first pass.
    /// </summary>
    public Rigidbody SelfRigidbody;

    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();

    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;

    void OnEnable()
    {
        StartCoroutine(updte());
    }

    // Stabilization
    IEnumerator updte()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();

            var distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);

            // With the defaults, a change of 0.7 sets velocity to 0.9 times the stored reading,
            // and a change of 1.2 sets it to 0.81 times that reading.
            if (distansDelta > RangeLimitChange)
            {
                if (distansDelta < RangeLimitChange * 2)
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y * downChange, oldVelosVector3.z * downChange);
                }
                else
                {
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange * downChange, oldVelosVector3.y * downChange * downChange, oldVelosVector3.z * downChange * downChange);
                }
            }

            // The result becomes the reference for the next pass.
            oldVelosVector3 = SelfRigidbody.velocity;

            yield return new WaitForFixedUpdate();
        }
    }
}
