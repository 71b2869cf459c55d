using System;
using UnityEngine;

/// <summary>
/// On the tow truck: couples a car that drives into its trigger.
/// </summary>
public class TowController : MonoBehaviour
{
    public event Action<string> CarCoupled;

    /// <summary>
    /// A car that can be towed and is not coupled yet is joined to the truck's body.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        CarEvacuation car = col.GetComponent<CarEvacuation>();
        if (car == null || car.block)
        {
            return;
        }
        car.block = true;
        car.gameObject.AddComponent<FixedJoint>().connectedBody = GetComponent<Rigidbody>();
        if (CarCoupled != null)
        {
            CarCoupled(car.name);
        }
    }
}
