// Stand-in for the vehicle physics plug-in's car controller (not the plug-in itself): it holds the
// settings that GameManager sets and reads, and drives no physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool headLightsOn;
    public bool automaticGear = true;
    public bool difflock;
    public float engineTorque = 500f;
    public float maxspeed = 120f;
    public bool reverseGear;
    public int currentGear;
    public bool steeringWheelControl;
    public bool useAccelerometerForSteer;
}
