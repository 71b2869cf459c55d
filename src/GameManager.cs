/*
 * Runs one game scene. Awake publishes the static instance, sets up the pool and task controller,
 * then picks, lights and places the player car before the messages and bots start. Start loads
 * player data, keeps the gold label in step with PlayerData, applies the saved steering mode and
 * loads cargo for the current task, and routes mission completion to the win menu. During play, UI
 * buttons call DiffLock, LowGear, SetStereringType and the scene loaders, while trigger scripts
 * call GameOver. Win and loss both pause time, and Restart, Menu and NextLevel set it back to 1
 * before loading.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scripts.Inventory;
 
public class GameManager : MonoBehaviour
{
    public GameObject loading;
    public MapPopup map;

    public Timer timer;
    public ShowExactMessage showExactMessage;

    /// <summary>
    /// Assigned in Awake. Checkpoints and lose triggers reach the manager through this field, so it
    /// is valid only after this object's Awake has run.
    /// </summary>
    public static GameManager instance;
    public BotController botController;
    public MonoPull pull;

    [Tooltip("Mission regime win menu")]
    public WinScreen winMenu;
    [Tooltip("FreeRide regime win menu")]
    public WinScreen taskCompletionMenu;
    public TaskController taskController;

    public Text moneyText;

    public GameObject lose_screen;
    public GameObject lostLogMessage;
    
    public TextManager textManager;

    [Header("Tutorials")]
    public GameObject tutorialObject;
    public GameObject tutorialLogging;
    public GameObject tutorialTow;
    
    [Header("GUIs")]
    [Tooltip("Shared between all cars GUI")]
    public GameObject commonGUI;
    [Tooltip("Shared between all cars car GUI")]
    public GameObject commonCarGUI;
    public Button loggingTruckSwitchButton;

    public GameObject lowOnButton;
    public GameObject lowOffButton;

    /// <summary>
    /// True while low range is engaged. LowGear flips it together with its button pair and the
    /// controller's torque and speed.
    /// </summary>
    bool lowGear;
    
    public GameObject diffLockOnButton;
    public GameObject diffLockOffButton;

    public bool rain;
    /// <summary>
    /// True while the diff lock is on. DiffLock flips it together with automatic gearing and its
    /// button pair.
    /// </summary>
    bool diffLock;
    /// <summary>
    /// Set by the first GameOver so that repeat lose triggers in the same scene don't count again
    /// or replay the lose screen. Nothing in this class clears it, so only a fresh scene resets it.
    /// </summary>
    bool isGameOver;
    /// <summary>
    /// Holds the exact delegate added in Start, because removing a newly built lambda would not
    /// match the subscribed one.
    /// </summary>
    System.Action goldChanged;

    public Transform playerTransform;

    [Header("Offroad Settings")]
    public bool inDirt;
    public Image DirtImage;
    public AudioSource MudAudioSource;	
    public AudioSource SplashAudioSource;

    /// <summary>
    /// All cars in the scene. ChooseCar hides them and enables the one whose type matches the task
    /// or the saved current car.
    /// </summary>
    public CarView[] cars;
    public CarView playerCar;

    [Tooltip("Respawn points")]
    public Transform[] resPoints;



    private void Awake()
	{
        // Set first because ChooseCar below reads instance.playerCar and instance.inDirt.
        instance = this;
        pull.Init();
		// Must run before ChooseCar, which reads taskController.currentTask for car type, night
		// lighting and start position.
		taskController.Init();
		ChooseCar();
        
		showExactMessage.Init();

		botController.Init();
    }
    
    private void Start()
    {
        MIBEVO_Show.Instance.ShowNow();
        // Once a mission completes, ShowWinMenu pauses the game, pays the reward and opens the win
        // menu.
        taskController.MissionCompleted += ShowWinMenu;
        // Loaded before Gold and steeringType are read below.
        PlayerData.instance.LoadData();
        moneyText.text = PlayerData.Gold.ToString();
        // The handler is removed in OnDestroy, so a scene reload does not pile them up.
        PlayerData.GoldChanged += goldChanged = () =>
        {
            if (moneyText != null)
            {
                moneyText.text = PlayerData.Gold.ToString();
            }
        }
        ;
        // Applies the saved steering mode to the car chosen in Awake; this call also saves player
        // data.
        SetStereringType(PlayerData.steeringType);
        // Log delivery tasks start with logs already loaded and the truck switch button locked.
        if (taskController.currentTask.actionRequired == ItemType.LogDelivery)
        {
            playerCar.logs.SetActive(true);
            loggingTruckSwitchButton.interactable = false;
        }
        if (taskController.currentTask.actionRequired == ItemType.BarrelDelivery)
        {
            playerCar.barrels.SetActive(true);
        }
        // show_on_timer is true only on mission level 0 and false on every other level.
        MIBEVO_Show.Instance.show_on_timer = PlayerData.missionLevel == 0;
        map.Init();
    }

    private void OnDestroy()
    {
        PlayerData.GoldChanged -= goldChanged;
    }
    
    // Find & enabling player car by it's type
    private void ChooseCar()
    {
        // If Gameregime is TaskAcceptScreen
        if (PlayerData.GameRegime == GameRegime.TaskAcceptScreen)
        {
            // Disable all cars
            foreach (CarView car in cars)
            {
                // In this regime only the views are hidden; controllers and particles are left as
                // they are.
                car.view.SetActive(false);
            }
            // Find car needed for the task
            playerCar = cars.First(car => car.type == taskController.currentTask.carType);
        }
        // If Gameregime is Career
        else if (PlayerData.GameRegime == GameRegime.Career)
        {
            // Dissable all cars
            foreach (CarView car in cars)
            {
                // Dissable car from CarView
                car.view.SetActive(false);
                // Controllers are switched off too, so only the chosen car's controller runs once
                // it is re-enabled below.
                car.view.GetComponent<RCCCarControllerV2>().enabled = false;
                ParticleSystem[] particles = car.view.GetComponentsInChildren<ParticleSystem>();
                // Dissable all Particles in this car for future activation of current car
                foreach (ParticleSystem ps  in particles)
                {
                    ps.gameObject.SetActive(false);
                }
            }
            // Find car in CarView - needed for future reference
            playerCar = cars.First(car => car.type == PlayerData.instance.GetCurrentCar().type);
        }
        // Enable car Model
        playerCar.view.SetActive(true);
        // In a regime other than these two, no car is hidden and playerCar keeps its inspector
        // value.
        playerCar.view.GetComponent<RCCCarControllerV2>().enabled = true;
        // Night tasks start with the headlights on.
        if (taskController.currentTask.night)
        {
            playerCar.GetComponent<RCCCarControllerV2>().headLightsOn = true;
        }
        // particles
        ParticleSystem[] particle = playerCar.view.GetComponentsInChildren<ParticleSystem>(true);
        // Enable all particles for current car
        foreach (ParticleSystem ps in particle)
        {
            // The true passed to GetComponentsInChildren above includes inactive particles, which
            // the Career branch has just disabled.
            ps.transform.gameObject.SetActive(true);
        }
        // if this car has "DirtParticles"
        Transform DirtParticles = playerCar.transform.Find("DirtParticles");
        // Find looks only at direct children named DirtParticles. Without one, the dirt effects
        // and inDirt are left untouched.
        if (DirtParticles != null)
        {
            // Enable DirtParticles children
            for (int j = 0; j < DirtParticles.childCount; j++)
            {
                DirtParticles.GetChild(j).gameObject.SetActive(true);
            }
            instance.inDirt = false;
        }
        
        // Define current transform as Player transform
        playerTransform = playerCar.transform;
        // For Cars to be observed by camera
        FindObjectOfType<RCCCarCamera>().playerCar = playerTransform;
        // Both camera scripts are found by type, so the scene needs one of each or these lines
        // throw NullReferenceException.
        FindObjectOfType<RCCCameraOrbit>().target = playerTransform;

        // Enabling GUI's
        commonGUI.SetActive(true);
        commonCarGUI.SetActive(true);

        // Respawn as task 
        if (taskController.currentTask.startPosition != null)
        {
            float extraLift = 0;
            if (instance.playerCar.type == CarType.Tachka6)
            {
                extraLift = 1f;
            }
            // Raises the start point by the first wheel collider's suspension travel plus
            // extraLift. For example, suspensionDistance 0.3 on a Tachka6 puts the car 1.3 units
            // above the marker.
            instance.playerTransform.transform.position = taskController.currentTask.startPosition.position +
            playerTransform.GetComponentInChildren<WheelCollider>().suspensionDistance * Vector3.up
            + Vector3.up * extraLift;

            instance.playerTransform.transform.rotation = taskController.currentTask.startPosition.rotation;

            // Left kinematic so that physics can't move the car off the start pose; ChooseCar
            // itself never turns this back off.
            playerTransform.GetComponent<Rigidbody>().isKinematic = true;
        }
    }


    private void CheckTutorialComplition()
    { 
        if (PlayerData.tutorialCompleted == 0 && PlayerData.missionLevel == 1)
        {
        }
    }

    // marking tuturial as completed
    public void TutorialCompleted()
    {
        // Saved at once, so the tutorial flag persists even if the scene closes without another
        // save.
        PlayerData.instance.TutorialCompleted();
        PlayerData.instance.SaveData();
    }
    

    // Calls win manu after this mission ends
    void ShowWinMenu()
    {
        // The reward is read once and feeds both the gold total and the win screen.
        int reward = instance.taskController.currentTask.reward;
        Debug.Log(PlayerData.missionLevel);
		// Only finishing mission level 5, 7 or 9 opens the rate-us prompt.
		if (PlayerData.missionLevel == 5 || PlayerData.missionLevel == 7 || PlayerData.missionLevel == 9)
		{
			AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
		}
        AudioManager.instance.PlaySound("win");
        MIBEVO_Show.Instance.ShowNow();
        // Time scale stays at 0 until Restart, Menu or NextLevel calls Play.
        Pause();

        // unlock next level
        if (PlayerData.missionLevel == PlayerData.HighestLevel && PlayerData.missionLevel < 40)
        {
            // Unlocks only when the finished level is the highest unlocked one, capped at 40.
            // Finishing level 12 with HighestLevel 12 gives 13; replaying level 5 changes nothing;
            // finishing level 40 leaves 40.
            PlayerData.HighestLevel++;
        }
        // save gold
        taskController.AddGold(reward);
        // Gold and the unlocked level are written together in this save.
        PlayerData.instance.SaveData();
        // turn off gameGUI
        taskController.gameGUI.SetActive(false);
        // activate WinScreen GUI
        winMenu.Show(reward);
        commonGUI.SetActive(false);
        PlayerData.instance.SaveData();
    }

    // Switching By-self / Difflock modes
    public void DiffLock()
    {
        // The visible button pair is set from the state being left, before the flag flips below.
        if (instance.diffLock)
        {
            diffLockOnButton.SetActive(false);
            diffLockOffButton.SetActive(true);
        }
        else
        {
            diffLockOnButton.SetActive(true);
            diffLockOffButton.SetActive(false);
        }
        RCCCarControllerV2 playerCarController = playerTransform.GetComponent<RCCCarControllerV2>();
        // Locking also switches automatic gearing off; unlocking switches it back on.
        if (diffLock)
        {
            playerCarController.automaticGear = true;
            playerCarController.difflock = false;
            diffLock = false;
        }
        else
        {
            playerCarController.automaticGear = false;
            playerCarController.difflock = true;
            diffLock = true;
        }

    }
    // Switching Low / Normal gear ratios
    public void LowGear()
    {
        if (instance.lowGear)
        {
            lowOnButton.SetActive(false);
            lowOffButton.SetActive(true);
        }
        else
        {
            lowOnButton.SetActive(true);
            lowOffButton.SetActive(false);
        }
        RCCCarControllerV2 playerCarController = playerTransform.GetComponent<RCCCarControllerV2>();
        // Leaving low range halves torque and doubles max speed, the inverse of the else branch,
        // so a round trip restores both values. For example, torque 1000 and maxspeed 100 become
        // 2000 and 50 in low range, then 1000 and 100 again.
        if (lowGear)
        {
            playerCarController.automaticGear = true;
            playerCarController.engineTorque = playerCarController.engineTorque * 0.5f;
            playerCarController.maxspeed = playerCarController.maxspeed * 2;
            lowGear = false;
        }
        else
        {
            // On engaging low range the car drops to gear 0 unless it is in reverse, and automatic
            // gearing is switched off.
            if (!playerCarController.reverseGear) playerCarController.currentGear = 0;
            playerCarController.automaticGear = false;
            playerCarController.engineTorque = playerCarController.engineTorque * 2;
            playerCarController.maxspeed = playerCarController.maxspeed * 0.5f;
            lowGear = true;
        }
    }
    

    // Calls when lose condition is meet
    public void GameOver()
    {
        if (!isGameOver)
        {
            // Incremented once per scene thanks to isGameOver. Reaching exactly 3 shows the
            // message, which resets the counter to 0.
            PlayerData.instance.counterOfLoses++;

            Pause();
            taskController.gameGUI.SetActive(false);
            instance.commonGUI.SetActive(false);
            lose_screen.SetActive(true);
            AudioManager.instance.PlaySound("fail");
            if (PlayerData.instance.counterOfLoses == 3)
            {
                ShowOn3Loses();
            }
            isGameOver = true;
        }
    }
    
    /// <summary>
    /// Counts 2 seconds of unscaled time, so the wait still ends while the game is paused at time
    /// scale 0.
    /// </summary>
    private IEnumerator InvokeAdOnLevelEnded()
    {
        var timeElapsed = 0f;
        while (timeElapsed < 2f)
        {
            timeElapsed += Time.unscaledDeltaTime;
            yield return null;
        }
        MIBEVO_Show.Instance.ShowNow();
    }

    // Pause game
    public void Pause()
	{
        // At 0, physics and FixedUpdate stop and scaled time stands still, while Update still
        // runs.
        Time.timeScale = 0;
	}
	
	//Resume game
    public void Play()
    {
        Time.timeScale = 1;
    }

    // Restart game
    public void Restart()
    {
        // The loading overlay shows first, and time scale goes back to 1 because it carries over
        // into the next scene and win or loss leaves it at 0.
        loading.SetActive(true);
        Play();
        SceneManager.LoadScene("game");
    }

    // return to menu game
    public void Menu()
    {
        loading.SetActive(true);
        Play();
        SceneManager.LoadScene("menu");
    }

    // navigate to next game level
    public void NextLevel()
    {
        // Level 40 is the last one: at or past it the game returns to the menu. Otherwise
        // missionLevel is advanced and saved before the game scene reloads.
        loading.SetActive(true);
        // stop level interation
        if (PlayerData.missionLevel >= 40)
        {
            Menu();
        }
        else
        {
            Play();
            PlayerData.missionLevel++;
            PlayerData.instance.SaveData();
            SceneManager.LoadScene("game");
        }
    }
    
    // shows message on losing 3 times in a row
    void ShowOn3Loses()
    {
        showExactMessage.GetComponent<Popup>().Show();
        showExactMessage.SetNewText("We are not making and omelet! Take a break and try to break nothing next time, okay");
        // Clearing the counter lets the message appear again after three more losses.
        PlayerData.instance.counterOfLoses = 0;

    }

    // Test method for loading the highest unlocked level
    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        // ContextMenu lets this run from the component's menu in the editor. It jumps to
        // HighestLevel, saves and reloads the game scene.
        PlayerData.missionLevel = PlayerData.HighestLevel;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene("game");
    }


    // Сhange steering device
    public void SetStereringType (int i)
    {
        // The value is stored even outside 1 to 3; in that case the switch below leaves the
        // controller flags as they were.
        PlayerData.steeringType = i;
        // Reads instance.playerTransform, so this works only after ChooseCar has set it.
        RCCCarControllerV2 playerCarController = instance.playerTransform.GetComponent<RCCCarControllerV2>();
        // 1 - wheel, 2 - tilt, 3 - buttons
        switch (PlayerData.steeringType)
        {
            // Wheel
            case 1:
                playerCarController.steeringWheelControl = true;
                playerCarController.useAccelerometerForSteer = false;
                break;
            // Tilt
            case 2:
                playerCarController.steeringWheelControl = false;
                playerCarController.useAccelerometerForSteer = true;
                break;
            // Buttons
            case 3:
                playerCarController.useAccelerometerForSteer = false;
                playerCarController.steeringWheelControl = false;
                break;
        }
        try
        {
            // A failed save is only logged, so the new steering mode still applies for this
            // session.
            PlayerData.instance.SaveData();
        }
        catch (Exception)
        {
            Debug.Log("SaveException");
        }
    }

    // Takes Popup from Pull and enables message about wrong action
    public void Popup(string message)
    {
        // Pop reuses an inactive pooled popup or clones the group's template, so the pool needs a
        // child group named Popup.
        InGamePopup myPopup = pull.Pop("Popup").GetComponent<InGamePopup>();
        myPopup.Show(playerTransform.position, Color.white, message, 0f);
        // Translating relative to playerTransform moves the popup 0.2 units along the player's
        // local up axis.
        myPopup.transform.Translate(0, 0.2f, 0, playerTransform);
    }
}
