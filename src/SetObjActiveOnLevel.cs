/*
 * For the regime chosen by the story flag, uses PlayerData.missionLevel as an index to enable one
 * object and disable one group of objects.
 */
using UnityEngine;

public class SetObjActiveOnLevel : MonoBehaviour {

public GameObject[] setActiveObj;
public InactiveObjects[] setInactiveObj;
public bool story;

[System.Serializable]
public class InactiveObjects{
public GameObject[] objects;
}

void Start () {
// With story true this applies in Story, and with story false in Career. In the other regime Start
// does nothing.
if(((PlayerData.GameRegime == GameRegime.Story) && story) || ((PlayerData.GameRegime == GameRegime.Career) && !story)){

if(setActiveObj[PlayerData.missionLevel] != null){
setActiveObj[PlayerData.missionLevel].SetActive(true);
}

// An empty setInactiveObj array skips the disabling step.
if(setInactiveObj.Length > 0){
if(setInactiveObj[PlayerData.missionLevel] != null){
foreach (GameObject item in setInactiveObj[PlayerData.missionLevel].objects) {
item.SetActive(false);
}
}
}
}
}
}
