/*
 * Component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class LuggagePart : MonoBehaviour
{
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }
}
