// Stand-ins for the vehicle physics plug-in's follow and orbit cameras (not the plug-in itself):
// Init turns the camera to look at its car; there is no camera motion.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;

    public void Init()
    {
        transform.LookAt(playerCar);
    }
}

public class RCCCameraOrbit : MonoBehaviour
{
    public Transform target;

    public void Init()
    {
        transform.LookAt(target);
    }
}
