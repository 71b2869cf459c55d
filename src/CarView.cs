using UnityEngine;

/// <summary>
/// One car of the game scene: its type, its model and the cargo switched on for delivery tasks.
/// </summary>
public class CarView : MonoBehaviour
{
    public CarType type;
    public GameObject view;
    public GameObject logs;
    public GameObject barrels;
}
