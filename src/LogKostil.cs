/*
 * Caches the CarEvacuation on this object at Start and exposes an inspector-assigned array of log
 * rigidbodies.
 */
using UnityEngine;

public class LogKostil : MonoBehaviour
{
    CarEvacuation ce;
    public Rigidbody[] logs; 

    private void Start()
    {
        ce = GetComponent<CarEvacuation>();
    }
    private void FixedUpdate()
    {

    }

}
