/*
 * Keeps player progress in static fields and persists it. The first PlayerData to wake survives
 * scene loads and loads once. Gold comes from the "GoldCurrent" PlayerPrefs key, and everything
 * else comes from a JSON file under Application.persistentDataPath. With no gold key, defaults are
 * set in memory only, and a missing or unreadable file gets a fresh car list and is rewritten.
 * SaveData writes both stores and runs on quit, on a steering change and when a level is unlocked.
 * GameRegime picks between the Story and Career copies of levels and car upgrades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

[Serializable]
public class GameData {
	public int currentCar;
	public int playerLevel;
    public int missionLevel;
    public int highestLevelStory;
    public int highestLevelCareer;
    public int steeringType;
    public int tutorialCompleted;
    public int tutorialCompletedLogging;
    public int tutorialCompletedTow;
    public int menuSteeringChoose;
    public int isFirstStart;
    public PlayerCar[] cars;
}

[Serializable]
public class PlayerCar {
    public CarType type;
    public int engineUpgradeStory;
    public int engineUpgradeCareer;
    public int brakeUpgradeStory;
    public int brakeUpgradeCareer;
    public int steerUpgradeStory;
    public int steerUpgradeCareer;
    public int price;
    public bool bought;
    public bool current;

    /// <summary>
    /// Reads and writes go to the Story or Career field of whichever regime is current at the time
    /// of the call, so each car keeps two separate upgrade levels. The brake and steer properties
    /// work the same way.
    /// </summary>
    public int EngineUpgrade
    {
        get
        {
            return PlayerData.GameRegime == GameRegime.Story ? engineUpgradeStory : engineUpgradeCareer;
        }
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
            {
                engineUpgradeStory = value;
            }
            else
            {
                engineUpgradeCareer = value;
            }
        }
    }

    public int BrakeUpgrade
    {
        get
        {
            return PlayerData.GameRegime == GameRegime.Story ? brakeUpgradeStory : brakeUpgradeCareer;
        }
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
            {
                brakeUpgradeStory = value;
            }
            else
            {
                brakeUpgradeCareer = value;
            }
        }
    }

    public int SteerUpgrade
    {
        get
        {
            return PlayerData.GameRegime == GameRegime.Story ? steerUpgradeStory : steerUpgradeCareer;
        }
        set
        {
            if (PlayerData.GameRegime == GameRegime.Story)
            {
                steerUpgradeStory = value;
            }
            else
            {
                steerUpgradeCareer = value;
            }
        }
    }
	
	

    /// <summary>
    /// All upgrade levels start at 1 in both regimes, and the car starts as not current.
    /// </summary>
    public PlayerCar(CarType type, int price, bool bought = false) {
        this.type = type;
        this.price = price;
        this.bought = bought;
        engineUpgradeStory = 1;
        engineUpgradeCareer = 1;
        brakeUpgradeStory = 1;
        brakeUpgradeCareer = 1;
        steerUpgradeStory = 1;
        steerUpgradeCareer = 1;
        current = false;
    }
}

public class PlayerData : MonoBehaviour
{
	public static PlayerData instance;
    /// <summary>
    /// Appended to Application.persistentDataPath both when reading and when writing the JSON file.
    /// </summary>
    private string savePath = "/playerDatav0_1.dat";
    public static int playerLevel;
    public static int missionLevel;
    public static int highestLevelStory;
    public static int highestLevelCareer;
    public static int steeringType;
    public static int tutorialCompleted;
    public static int tutorialCompletedLogging;
    public static int tutorialCompletedTow;
    public static int menuSteeringChoose;
    /// <summary>
    /// Uses the same regime switch as the car upgrades, so story and career progress are tracked
    /// apart.
    /// </summary>
    public static int HighestLevel
    {
        get
        {
            return GameRegime == GameRegime.Story ? highestLevelStory : highestLevelCareer;
        }
        set
        {
            if(GameRegime == GameRegime.Story)
            {
                highestLevelStory = value;
            }
            else
            {
                highestLevelCareer = value;
            }
        }
    }

    public PlayerCar[] playerCars;
    public static int currentCar;
    public static GameRegime GameRegime { get; set; }

    private static int gold;

    public static int Gold
    {
        get
        {
            return PlayerData.gold;
        }
        set
        {
            // The event fires on every assignment, so Gold += reward raises it once. Writes to the
            // backing field, as in LoadData, do not raise it.
            gold = value;
            if(GoldChanged != null)
            {
                GoldChanged();
            }
        }
    }
    public int isFirstStart;
    public static System.Action GoldChanged;
    public static System.Action TutorialComplitedEvent;
    public int counterOfLoses;
    public ShowExactMessage showExact;

    /// <summary>
    /// Keys 1 to 10 map to values that rise by 50 from 400. The two tables below hold the same
    /// pairs.
    /// </summary>
    public static Dictionary<int, int> EngineUpgrade = new Dictionary<int, int>{
		{1, 400},
			{2, 450},
			{3, 500},
			{4, 550},
			{5, 600},
			{6, 650},
			{7, 700},
			{8, 750},
			{9, 800},
			{10, 850}
		};

	public static Dictionary<int,int> BreaksUpgrade = new Dictionary<int, int>{
		{1, 400},
		{2, 450},
		{3, 500},
		{4, 550},
		{5, 600},
		{6, 650},
		{7, 700},
		{8, 750},
		{9, 800},
		{10, 850}
	};	

    public static Dictionary<int,int> SteerUpgrade = new Dictionary<int, int>{
		{1, 400},
		{2, 450},
		{3, 500},
		{4, 550},
		{5, 600},
		{6, 650},
		{7, 700},
		{8, 750},
		{9, 800},
		{10, 850}
	};	

    private void Awake()
    {
        // Only the first instance loads data and persists across scenes. A later copy destroys its
        // own GameObject, so static state is loaded once.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        if(showExact != null)
        {
            // Showing the first-start text clears the flag only in memory. The cleared flag
            // reaches disk at the next SaveData.
            if(isFirstStart == 1)
            {
                ShowOnFirstStart();
            }
            else
            {
                ShowInTheBeginning();
            }
            
        }
    }

    // Сохранение и загрузка игры.
    public void LoadData()
    {
        // Without the gold key, LoadDefault fills defaults and the JSON file is not read, even if
        // one exists.
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            LoadDefault();
            return;
        }
        // Получаем кол-во алмазов игрока.
        gold = PlayerPrefs.GetInt("GoldCurrent");
        LoadJsonFile();
    }

    private void LoadDefault()
    {
        gold = 1500; // startup amount of gold
        playerLevel = 1;
        highestLevelStory = 1;
        highestLevelCareer = 1;
        tutorialCompleted = 0;
        menuSteeringChoose = 1;
        isFirstStart = 1; //0 - false 1 - true
        Initialize();
    }

    public void TutorialCompleted()
    {
        if (tutorialCompleted == 0)
        {
            tutorialCompleted = 1;
            if (TutorialComplitedEvent != null)
                TutorialComplitedEvent();
        }
    }
     
    public void SaveData()
    {
        // Gold lives only in PlayerPrefs, because GameData carries no gold field.
        PlayerPrefs.SetInt("GoldCurrent", gold);
        PlayerPrefs.Save();
        SaveToJsonFile();
    }

    private void OnApplicationQuit()
    {
        SaveData();
    }

    public void SetSteeringType(int type)
    {
        steeringType = type;
        instance.SaveData();
    }

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Deletes every PlayerPrefs key, including the gold key, so the next LoadData takes the
        // default path. The JSON file stays on disk, and only the car list is rebuilt in memory.
        PlayerPrefs.DeleteAll();
        Initialize();
    }

    private void SaveToJsonFile()
    {
        // File.Create replaces any existing file, so each save writes the whole state.
        using (FileStream fileStream = File.Create(Application.persistentDataPath + savePath))
        using (StreamWriter writer = new StreamWriter(fileStream))
        {
            Debug.Log("<b>File saved at: </b>" + Application.persistentDataPath + savePath);

            // currentCar takes the garage selection when a GarageMenu instance exists, and
            // otherwise the static value.
            var gameData = new GameData {
				playerLevel = playerLevel,
                missionLevel = missionLevel,
                highestLevelStory = highestLevelStory,
                highestLevelCareer = highestLevelCareer,
                steeringType = steeringType,
                tutorialCompleted = tutorialCompleted,
                tutorialCompletedLogging = tutorialCompletedLogging,
                tutorialCompletedTow = tutorialCompletedTow,
                menuSteeringChoose = menuSteeringChoose,
                cars = playerCars,
				currentCar = GarageMenu.instance?.numberCar ?? currentCar,
                isFirstStart = isFirstStart
            };
            writer.Write(JsonUtility.ToJson(gameData));
        }

    }

    private void LoadJsonFile() {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            GameData gameData = null;
            try
            {
                // JsonUtility throws ArgumentException on malformed text. The exception is
                // swallowed, leaving gameData null, which is handled below.
                gameData = JsonUtility.FromJson<GameData>(File.ReadAllText(Application.persistentDataPath + savePath));
            }
            catch (ArgumentException)
            {
            }
            // An unreadable file is treated like a missing one: only the car list is rebuilt,
            // level and tutorial fields keep their current values, and the file is overwritten.
            if (gameData == null)
            {
                Initialize();
                SaveToJsonFile();
                return;
            }
				playerLevel = gameData.playerLevel;
                missionLevel = gameData.missionLevel;
                highestLevelStory = gameData.highestLevelStory;
                highestLevelCareer = gameData.highestLevelCareer;
                steeringType = gameData.steeringType;
                tutorialCompleted = gameData.tutorialCompleted;
                tutorialCompletedLogging = gameData.tutorialCompletedLogging;
                tutorialCompletedTow = gameData.tutorialCompletedTow;
                menuSteeringChoose = gameData.menuSteeringChoose;
                playerCars = gameData.cars;
				currentCar = gameData.currentCar;
                isFirstStart = gameData.isFirstStart;
            print(currentCar.ToString() + " <- currentCar");
        }
        else
        {
            Initialize();
            SaveToJsonFile();
        }
    }

    private void Initialize() {
		// The array length follows the count of CarType names while slots 0 to 5 are filled, so
		// the enum must have at least six names.
		playerCars = new PlayerCar[ Enum.GetNames(typeof(CarType)).Length];
		// Only the first car starts bought.
		playerCars[0] = new PlayerCar(CarType.Tachka1, 1000, true);
		playerCars[1] = new PlayerCar(CarType.Tachka2, 3000);
		playerCars[2] = new PlayerCar(CarType.Tachka3, 4200);
		playerCars[3] = new PlayerCar(CarType.Tachka4, 5500);
		playerCars[4] = new PlayerCar(CarType.Tachka5, 6700);
		playerCars[5] = new PlayerCar(CarType.Tachka6, 7900);
    }

    private void ShowInTheBeginning()
    {
        showExact.GetComponent<Popup>().Show();
        showExact.SetNewText("Welcome back! There’s plenty of orders waiting for you!");
    }

    private void ShowOnFirstStart()
    {
        showExact.GetComponent<Popup>().Show();
        showExact.SetNewText("We’ve been looking for good driver, and you look like the man for the job!");
        isFirstStart = 0;
    }

    public PlayerCar GetCarOfType(CarType type) {
        // Returns null when no car matches the type.
        return playerCars.FirstOrDefault(car => car.type == type);
    }

    public PlayerCar GetCurrentCar()
    {
        // Returns null when no car has current set, which is the case for a freshly initialized
        // list.
        return playerCars.FirstOrDefault(car => car.current == true);
    }
}
