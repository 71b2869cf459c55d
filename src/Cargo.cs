using UnityEngine;

/// <summary>
/// Marker component for the cargo that LuggageChecker watches.
/// </summary>
public class Cargo : MonoBehaviour
{
}
