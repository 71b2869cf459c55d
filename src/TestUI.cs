/*
 * In development builds only, shows the current mission level and game regime in two text labels.
 * In other builds the labels keep their scene state.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUI : MonoBehaviour
{
    public Text lvl;
    public Text regime;


    // Use this for initialization
    public void Start()
    {
        if (Debug.isDebugBuild)
        {
            lvl.gameObject.SetActive(true);
            regime.gameObject.SetActive(true);
            lvl.text = "LEVEL:" + PlayerData.missionLevel;
            regime.text = "REGIME:" + PlayerData.GameRegime.ToString();
        }
    }
}
