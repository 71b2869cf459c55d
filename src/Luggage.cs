/*
 * Component with no members, found by SpawnLuggage as cargo attachment points.
 */
using UnityEngine;

public class Luggage : MonoBehaviour
{
    
    
    
}
