/*
 * Steadies a rigidbody every two physics steps. It damps sudden velocity jumps, caps spin about
 * the world y axis and eases bot cars toward low speeds while their CarEvacuation is blocked. It
 * also freezes a trailer's rotation once the towing car stops moving along world z. OnEnable
 * caches the components and starts one coroutine that loops while the behaviour stays enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KostilBody : MonoBehaviour 
{
    public Rigidbody SelfRigidbody;
    public bool isTrailer;
    public Rigidbody carRigidbody;
    /// <summary>
    /// The last velocity kept by the blocked-evacuation easing. It is updated only in that branch,
    /// so it can date back to OnEnable.
    /// </summary>
    Vector3 currentVel;
    CarEvacuation carEv;

    /// <summary>
    /// A velocity change above this counts as a jump; above twice this value, the damping factor is
    /// applied twice.
    /// </summary>
    public float RangeLimitChange = 0.5f;
    public float downChange = 0.9f;
    /// <summary>
    /// Limit on angular velocity about the y axis, in radians per second.
    /// </summary>
    public float angularChange = 0.1f;
    public bool isBot = true;

    public Vector3 curentVelosVector3 = new Vector3();
    public Vector3 oldVelosVector3 = new Vector3();
    
    void OnEnable()
    {
        carEv = GetComponent<CarEvacuation>();
        SelfRigidbody = GetComponent<Rigidbody>();
        currentVel = SelfRigidbody.velocity;
        // Each enable starts a fresh coroutine, because Unity stops coroutines when the behaviour
        // is disabled.
        StartCoroutine(updte());
    }

    // Stabilization
    IEnumerator updte()
    {
        while (true)
        {
            curentVelosVector3 = SelfRigidbody.velocity;
            yield return new WaitForFixedUpdate();

            // With the defaults 0.5 and 0.9, a stored velocity of (10,0,0) and a reading of
            // (10.7,0,0) give a change of 0.7, so velocity becomes (9,0,0). A reading of
            // (11.5,0,0) gives 1.5, so velocity becomes (8.1,0,0).
            var distansDelta = Vector3.Distance(oldVelosVector3, curentVelosVector3);

            if (distansDelta > RangeLimitChange)
            {
                if(distansDelta < RangeLimitChange*2)
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange, oldVelosVector3.y*downChange, oldVelosVector3.z * downChange);
                else{
                    SelfRigidbody.velocity = new Vector3(oldVelosVector3.x * downChange*downChange, oldVelosVector3.y * downChange*downChange, oldVelosVector3.z * downChange*downChange);
                }
            }
            

            // The corrected velocity becomes the reference for the next pass.
            oldVelosVector3 = SelfRigidbody.velocity;

            // With angularChange 0.1, a y spin of 0.5 becomes 0.1 and -0.5 becomes -0.1; the x and
            // z spin are kept.
            if (SelfRigidbody.angularVelocity.y > angularChange)
            {
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, angularChange, SelfRigidbody.angularVelocity.z);
            }
            if (SelfRigidbody.angularVelocity.y < -angularChange)
            {
                SelfRigidbody.angularVelocity = new Vector3(SelfRigidbody.angularVelocity.x, -angularChange, SelfRigidbody.angularVelocity.z);
            }

            if (carEv && carEv.block)
            {
                if (isBot)
                {
                    // An axis whose magnitude differs from currentVel by more than 0.01 moves only
                    // 0.5% toward the live value and is then clamped to [-1, 1]. For example,
                    // currentVel.x 0.2 and velocity.x 3 give 0.214. The same rule repeats for y
                    // and z.
                    if (Mathf.Abs(Mathf.Abs(currentVel.x) - Mathf.Abs(SelfRigidbody.velocity.x)) > 0.01f)
                    {
                        float velX = Mathf.Lerp(currentVel.x, SelfRigidbody.velocity.x, 0.005f);
                        velX = Mathf.Clamp(velX, -1, 1);
                        SelfRigidbody.velocity = new Vector3(velX, SelfRigidbody.velocity.y, SelfRigidbody.velocity.z);
                    }
                }
                if (isBot)
                {
                    if (Mathf.Abs(Mathf.Abs(currentVel.y) - Mathf.Abs(SelfRigidbody.velocity.y)) > 0.01f)
                    {
                        float velY = Mathf.Lerp(currentVel.y, SelfRigidbody.velocity.y, 0.005f);
                        velY = Mathf.Clamp(velY, -1, 1);
                        SelfRigidbody.velocity = new Vector3(SelfRigidbody.velocity.x, velY, SelfRigidbody.velocity.z);
                    }
                }
                if (isBot)
                {
                    if (Mathf.Abs(Mathf.Abs(currentVel.z) - Mathf.Abs(SelfRigidbody.velocity.z)) > 0.01f)
                    {
                        float velZ = Mathf.Lerp(currentVel.z, SelfRigidbody.velocity.z, 0.005f);
                        velZ = Mathf.Clamp(velZ, -1, 1);
                        SelfRigidbody.velocity = new Vector3(SelfRigidbody.velocity.x, SelfRigidbody.velocity.y, velZ);
                    }
                }
                
                currentVel = SelfRigidbody.velocity;
            }
            // Rounding to two places treats a towing speed of 0.004 along world z as 0. Only then
            // is the trailer's spin zeroed and its rotation frozen.
            if (isTrailer && carRigidbody != null && Math.Round(carRigidbody.velocity.z, 2) == 0)
            {
                SelfRigidbody.angularVelocity = Vector3.zero;
                SelfRigidbody.freezeRotation = true;
            }
            else
            {
                SelfRigidbody.freezeRotation = false;
            }






            // The second wait makes each loop span two physics steps.
            yield return new WaitForFixedUpdate();
        }
    }
}
