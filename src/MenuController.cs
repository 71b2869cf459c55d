using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Класс контроллера на главной сцене.
/// </summary>
public class MenuController : MonoBehaviour
{

    /// <summary>
    /// Спрайт открытого уровня
    /// </summary>
    public Sprite lvl_opened;

    /// <summary>
    /// Спрайт завршенного уровня.
    /// </summary>
    public Sprite lvl_completed;

    /// <summary>
    /// Спрайт закрытого уровня.
    /// </summary>
    public Sprite lvl_blocked;

    /// <summary>
    /// Массив кнопок уровней.
    /// </summary>
    public Button[] lvl_buttons;

    /// <summary>
    /// Имя сцены с уровнем. Значение берётся с кнопки выбора уровня.
    /// </summary>
    public string levelName = string.Empty;

    /// <summary>
    /// Объект группы уровней.
    /// </summary>
    public GameObject levelsContainer;

    /// <summary>
    /// Объект - гараж.
    /// </summary>
    public GameObject garage;

    public GameObject[] garageUI;

    /// <summary>
    /// Скрипт отвечающий за меню гаража.
    /// </summary>
    public GarageMenu gm;

    /// <summary>
    /// Переменная необходимая для записи типа машины. Было неудобно улавливать.
    /// </summary>
    private int thisIsCar;

    /// <summary>
    /// Хранит индекс выбранного уровня.
    /// </summary>
    private int currentLevel;

    /// <summary>
    /// Тип машины.
    /// </summary>
    public CarType carType;

    /// <summary>
    /// Объект отвечающий за загрузку уровней.
    /// </summary>
    public GameObject loading;

    /// <summary>
    /// Переменная отвечающая за режим игры.
    /// </summary>
    public GameRegime gameRegime;

    /// <summary>
    /// Экземпляр <see cref="MenuController"/>
    /// </summary>
    private static MenuController _instance;

    /// <summary>
    /// <see cref="MenuController"/> свойство типа MenuController для замены <see cref="_instance"/> 
    /// реализующий шаблон проектирования Синглтон.
    /// </summary>
    public static MenuController Instance
    {
        // Lazy lookup: the first read searches the scene and caches the result. If no
        // MenuController exists, the property returns null and searches again on every read.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MenuController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Метод устанавливающий текущий тип гаража.
    /// </summary>
    private void ForGarage()
    {
        // numberCar must be set before ShowSelectCar, which reads it to choose the car shown. On
        // the garage's first call, ShowSelectCar replaces it with PlayerData.currentCar.
        gm.numberCar = (int)carType;
        gm.ShowSelectCar();
    }

    /// <summary>
    /// Возвращает значение хранившиеся в thisIsCar.
    /// </summary>
    /// <returns>Текущий тип машины</returns>
    public int getThisCar()
    {
        return thisIsCar;
    }

    /// <summary>
    /// Обработка нажатия кнопки с определённым гаражом.
    /// </summary>
    public void OnLevelButtonClick()
    {
        // In story mode each level fixes the car: levels 1 to 16 map to a car type, and any other
        // index keeps the previous carType. The garage controls are then hidden, so the player
        // cannot change the car.
        if (gameRegime == GameRegime.Story)
        {
            switch (currentLevel)
            {
                case (1):
                    SetCarType(CarType.Tachka2);
                    break;
                case (2):
                    SetCarType(CarType.Tachka2);
                    break;
                case (3):
                    SetCarType(CarType.Tachka1);
                    break;
                case (4):
                    SetCarType(CarType.Tachka1);
                    break;
                case (5):
                    SetCarType(CarType.Tachka1);
                    break;
                case (6):
                    SetCarType(CarType.Tachka1);
                    break;
                case (7):
                    SetCarType(CarType.Tachka1);
                    break;
                case (8):
                    SetCarType(CarType.Tachka6);
                    break;
                case (9):
                    SetCarType(CarType.Tachka6);
                    break;
                case (10):
                    SetCarType(CarType.Tachka1);
                    break;
                case (11):
                    SetCarType(CarType.Tachka5);
                    break;
                case (12):
                    SetCarType(CarType.Tachka5);
                    break;
                case (13):
                    SetCarType(CarType.Tachka1);
                    break;
                case (14):
                    SetCarType(CarType.Tachka4);
                    break;
                case (15):
                    SetCarType(CarType.Tachka4);
                    break;
                case (16):
                    SetCarType(CarType.Tachka4);
                    break;
            }
            garage.SetActive(true);
            foreach (GameObject item in garageUI)
            {
                item.SetActive(false);
            }
            ForGarage();
        }
        else
        {
            if (gameRegime == GameRegime.Career)
            {
            }
            else
            {
                // Any regime other than Story and Career opens the garage with all of its controls
                // shown.
                garage.SetActive(true);
                foreach (GameObject item in garageUI)
                {
                    item.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Устанавливает игровой режим в карьеру.
    /// </summary>
    public void SetGameRegimeCareer()
    {
        gameRegime = GameRegime.Career;
        PlayerData.GameRegime = gameRegime;
    }

    /// <summary>
    /// Устанавливает игровой режим в историю.
    /// </summary>
    public void SetGameRegimeStory()
    {
        gameRegime = GameRegime.Story;
        PlayerData.GameRegime = gameRegime;
    }

    /// <summary>
    /// Метод, срабатывающий в первом кадре.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Метод отвечающий о том, что данный переход произойдёт при выборе уровня.
    /// Вызывается при нажатии кнопки.
    /// </summary>
    /// <param name="sceneName">Имя сцены.</param>
    public void OnSceneChonsen(string sceneName)
    {
        // The scene name is kept for StartGame, which loads the scene by this name.
        levelName = sceneName;
        if (gameRegime == GameRegime.Story)
        {
            OpenLevelsStory();
        }
        else if (gameRegime == GameRegime.Career)
        {
            OpenLevelsCareer();
        }
    }

    /// <summary>
    /// Открывает пройденные уровни карьеры и делает их кнопки доступными.
    /// </summary>
    public void OpenLevelsCareer()
    {
        // Debug builds unlock the first 40 buttons, so lvl_buttons needs at least 40 entries
        // there. Release builds unlock highestLevelCareer buttons.
        int passedlvl = 0;
        if (Debug.isDebugBuild)
        {
            passedlvl = 40;
        }
        else
            passedlvl = PlayerData.highestLevelCareer;
        for (int i = 0; i < passedlvl; i++)
        {
            lvl_buttons[i].interactable = true;
            // Expects each button to have an Image on child index 1 and a Text below it;
            // reordering the children breaks this.
            lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
            lvl_buttons[i].GetComponentInChildren<Text>().enabled = true;
        }

        // A saved value of 0 is raised to 1 and written back to PlayerData, so the index below is
        // never -1. For example, a fresh save opens button 0.
        if (PlayerData.highestLevelCareer - 1 < 0)
        {
            PlayerData.highestLevelCareer++;
        }
        lvl_buttons[PlayerData.highestLevelCareer - 1].interactable = true;
        lvl_buttons[PlayerData.highestLevelCareer - 1].GetComponent<Image>().sprite = lvl_opened;
        // The first button always shows its label, whatever the progress.
        lvl_buttons[0].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
        lvl_buttons[0].GetComponentInChildren<Text>().enabled = true;
    }

    /// <summary>
    /// Открывает пройденные уровни истории и делает их кнопки доступными.
    /// </summary>
    public void OpenLevelsStory()
    {
        // Same steps as OpenLevelsCareer, but driven by highestLevelStory.
        int passedlvl = 0;
        if (Debug.isDebugBuild)
        {
            passedlvl = 40;
        }
        else
            passedlvl = PlayerData.highestLevelStory;
        for (int i = 0; i < passedlvl; i++)
        {
            lvl_buttons[i].interactable = true;
            lvl_buttons[i].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
            lvl_buttons[i].GetComponentInChildren<Text>().enabled = true;
        }

        // Raises a saved 0 to 1 so the index below stays at 0 or above.
        if (PlayerData.highestLevelStory - 1 < 0)
        {
            PlayerData.highestLevelStory++;
        }
        lvl_buttons[PlayerData.highestLevelStory - 1].interactable = true;
        lvl_buttons[PlayerData.highestLevelStory - 1].GetComponent<Image>().sprite = lvl_opened;
        lvl_buttons[0].gameObject.transform.GetChild(1).GetComponent<Image>().enabled = false;
        lvl_buttons[0].GetComponentInChildren<Text>().enabled = true;
    }

    /// <summary>
    /// Метод отвечающий об установке типа машины. Вызывается при нажатии кнопки с уровнем.
    /// </summary>
    /// <param name="type">Тип машины.</param>
    public void SetCarType(string type)
    {
        carType = CarType.Tachka1;
    }

    /// <summary>
    /// Метод устанавливающий тип выбранной машины.
    /// </summary>
    /// <param name="type">Тип машины.</param>
    public void SetCarType(CarType type)
    {
        carType = type;
        // thisIsCar keeps the int value of the type for getThisCar.
        thisIsCar = (int)type;
    }

    /// <summary>
    /// Метод окрывающий загрузку уровня.
    /// </summary>
    public void StartGame()
    {
        // The loading object is shown before the scene switch begins.
        loading.SetActive(true);
        LoadLevel(currentLevel, levelName);
    }

    /// <summary>
    /// Метод выбора уровня. Вызывается при нажатии кнопки.
    /// </summary>
    /// <param name="lvl">Индекс уровня.</param>
    public void LoadLevel(int lvl)
    {
        // Only records the index; the scene is loaded later by StartGame using levelName.
        currentLevel = lvl;
        TapSound.Instance.PlayTapSound();
    }

    /// <summary>
    /// Метод вызывающий переход на сцену с выбранным уровнем из меню.
    /// </summary>
    /// <param name="lvl">Индекс уровня.</param>
    /// <param name="scene">Имя сцены.</param>
    void LoadLevel(int lvl, string scene)
    {
        // Regime and mission level are saved before the switch so the level scene can read them.
        PlayerData.GameRegime = gameRegime;
        PlayerData.missionLevel = lvl;
        PlayerData.instance.SaveData();
        SceneManager.LoadScene(scene);
        TapSound.Instance.PlayTapSound();
    }

    /// <summary>
    /// Очищает все сохранённые игровые данные.
    /// </summary>
    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Removes every PlayerPrefs key. Run it from the component's context menu.
        PlayerPrefs.DeleteAll();
    }
}
