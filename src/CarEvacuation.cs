using UnityEngine;

/// <summary>
/// On a car that can be towed; block is true while it is coupled to the tow truck.
/// </summary>
public class CarEvacuation : MonoBehaviour
{
    public bool block;
}
