/*
 * Drives the current mission. The tasks property returns the story or career array by GameRegime.
 * Init replaces finishPrefab with a scene instance and calls SetMission for
 * PlayerData.missionLevel, so Init must run first. SetMission sizes this object's SphereCollider
 * as the target zone, and the trigger callbacks keep correct_zone true while a Player-tagged
 * collider is inside. CompleteMission notifies MissionCompleted subscribers, unlocks the next
 * level and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Inventory;


[RequireComponent (typeof (SphereCollider))]
public class TaskController : MonoBehaviour{
	public WinScreen win_screen;
    
    public GameObject lose_screen;
    
    public Task[] career;
	public Task[] story;
    
    public TextManager textManager;

    public GameObject gameGUI;

    public GameObject finishPrefab;

    public bool correct_zone;
    public Text missionTextOnPause;
    public Task currentTask;
    public Timer timer;

    private Task[] tasks { get { return PlayerData.GameRegime == GameRegime.Story ? story : career; } }

    public System.Action MissionCompleted;
    public System.Action<ItemType> ItemIncremented;


    private int ID;
    private int currentTreesChoped;
    private int currentTreeDelivered;
    private int currentLogInCar;

    public int CurrentTreesChoped
    {
        get
        {
            return currentTreesChoped;
        }

        set
        {
            currentTreesChoped = value;
        }
    }

    public int CurrentTreeDelivered
    {
        get
        {
            return currentTreeDelivered;
        }

        set
        {
            currentTreeDelivered = value;
        }
    }

    public int CurrentLogInCar
    {
        get
        {
            return currentLogInCar;
        }

        set
        {
            currentLogInCar = value;
        }
    }

    public void Init()
    {
        finishPrefab = Instantiate(finishPrefab);
        SetMission(PlayerData.missionLevel);
    }



    /// <summary>
    /// Moving the controller moves its trigger zone with it.
    /// </summary>
    public void SetNewTarget(Transform target)
    {
        transform.position = target.position;
    }

    public void SetMission(int id)
    {
        currentTask = tasks[id];
        ID = id;
        // A radius of 0 means no zone: the trigger is off and correct_zone stays true, so the
        // player counts as in place anywhere.
        if(currentTask.radius == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
        }
        else
        {
            GetComponent<SphereCollider>().enabled = true;
            // The zone sits at this object's own position, which SetNewTarget moves. The finish
            // marker and navigation use finishPosition separately.
            if (currentTask.finishPosition != null)
            {
                finishPrefab.transform.position = currentTask.finishPosition.position;
                Debug.Log("currentTask.startPosition: " + currentTask.startPosition.position);
                Singleton<NavigationController>.Instance.StartTrackingFree(currentTask.startPosition, finishPrefab.transform);
            }
            GetComponent<SphereCollider>().radius = currentTask.radius; //Set zone size (if radius != 0)
            Debug.Log(currentTask.radius);
            correct_zone = false;
        }
        missionTextOnPause.text = currentTask.description;
        timer.TurnOff();

        // A description may hold a literal backslash-n, which becomes a line break for the popup
        // while the pause text keeps it as written.
        textManager.ShowText(missionTextOnPause.text.Replace("\\n", "\n"));
    }

    public void AddGold(int reward)
    {
        // Goes through the Gold setter, so GoldChanged fires.
        PlayerData.Gold += reward;
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Player")
        {
            return;
        }
        correct_zone = true;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
        {
            return;
        }
        correct_zone = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawSphere(transform.position, currentTask.radius);
    }

    public void CompleteMission()
    {

		MissionCompleted();
		// The level advances only when the player is on the highest unlocked level, up to 40. At
		// missionLevel 5 with HighestLevel 5, HighestLevel becomes 6 and is saved, while replaying
		// level 3 changes nothing.
		if(PlayerData.missionLevel == PlayerData.HighestLevel && PlayerData.missionLevel < 40){
			PlayerData.HighestLevel++;
			PlayerData.instance.SaveData();
		}
        AudioManager.instance.PlaySound("win");
        GameManager.instance.commonGUI.SetActive(false);
    }

    public void ResetTaskCounters()
    {
        CurrentLogInCar = 0;
        CurrentTreeDelivered = 0;
        CurrentTreesChoped = 0;
    }

    public void IncrementItem(ItemType item, int quantity = 1)
    {
        switch (item)
        {
            case ItemType.Default:
                break;
            case ItemType.No:
                break;
            default:
                break;
        }
    }

}
