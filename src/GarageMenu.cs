using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Класс отображения объекта машины в меню гаража.
/// </summary>
public class GarageMenu: MonoBehaviour
{

	public static GarageMenu instance;//*--* Реализация синглтона.

	public Text MoneyText;
	public Text CostText;
    
	public Text EngineText; // используетси в улучшении машины.
	public Text BreaksText;
	public Text TiresText;

	public Button UpgradeButton; // Покупка улучшения.
    public Button LeftButton; // Смена машины.
    public Button RightButton;

    public GameObject cheatButton;

    public Image CoinSpriteImage;
    public GameObject CameraGameObject;
    public GameObject MainCamera;
    public List<GameObject> CarList; // Список объектов машин, с которыми будем работать.

    public List<int> Brakes; // наборы улучшейний.
	public List<int> Tires;
	public List<int> Clearance;
    public int upgradeBrake; // Улучшения.
	public int upgradeTires;
	public int upgradeClearance;
	public int numberCar; // Индекс машины.

	private int countCar;

	private bool firstStart;

	private PlayerCar playerCurrentCar; // Текущая машина игрока.
	private MenuController menu;

    public GameObject bg;
    public GameObject par1;
    public GameObject par2;
    public GameObject par3;
    public GameObject gold;

	/// <summary>
	/// Инициализирует инстанс.
	/// </summary>
	void Awake()
	{ //*--* Синглтон.
		// Each Awake overwrites instance, so the most recent garage is the one stored.
		instance = this;
		// firstStart makes the first ShowSelectCar take PlayerData.currentCar instead of
		// numberCar.
		firstStart = true;
	}

	/// <summary>
	/// Считает сколько зарегистрированно машин в массиве с ними и инициализирует скрипт меню.
	/// </summary>
	void Start()
	{//*--*Инициализация.
		// countCar is the upper bound used for RightButton.
		countCar = PlayerData.instance.playerCars.Length;
		menu = FindObjectOfType<MenuController> ();
		numberCar = PlayerData.currentCar;
	}

	void OnEnable()
	{//*--* считает количество машин и пересчитавет их визибильность. Делает их отображения активным или нет.
        // The cheat button shows only in debug builds. The garage camera replaces the main camera,
        // and OnDisable swaps them back and reshows the controls.
        cheatButton.SetActive(Debug.isDebugBuild);
        if(CameraGameObject != null){CameraGameObject.SetActive(true);}
        if(MainCamera != null){MainCamera.SetActive(false);}
		countCar = PlayerData.instance.playerCars.Length;
		// Order matters: find the flagged car, flag only that car, then draw it.
		SetInitialCarNumber ();
		SetCurrentCar (numberCar);
		ShowSelectCar ();
        bg.SetActive(false);
	}

	void OnDisable()
	{
        if(MainCamera != null){MainCamera.SetActive(true);}
        if(CameraGameObject != null){CameraGameObject.SetActive(false);}
        LeftButton.gameObject.SetActive(true);
		RightButton.gameObject.SetActive(true);
		par1.gameObject.SetActive(true);
		par2.gameObject.SetActive(true);
		par3.gameObject.SetActive(true);
		gold.gameObject.SetActive (true);
		UpgradeButton.gameObject.SetActive (true);
        bg.SetActive(true);
	}

	/// <summary>
	/// Пересчет по кнопку "Вперёд"-"Назад".
	/// </summary>
	/// <param name="direction">переменная отвечающая за направление.</param>
	public void ClickButtonArrow(int direction)
	{
		//*--* Пересчитывет
		if (direction == 0)
		{
			// No bounds check here; ShowSelectCar disables the arrows at the ends to keep the
			// index in range.
			numberCar--;
		}
		else
		{
			numberCar++;
		}
		ShowSelectCar();
	}

	/// <summary>
	/// Метод для трансформации объекта в вывесках и расчет кнопок вперёд-назад.
	/// </summary>
	public void ShowSelectCar()
	{ //*--* Метод для трансформации и создания выбора машины в игре, помимо этого расчётет доступну ли игроку кнопка, переключающая
	  //*--* Машины в этом списке наборов машин.
		if (firstStart)
		{
			this.numberCar = PlayerData.currentCar;
			firstStart = false;
		}
		LeftButton.interactable = numberCar > 0;
		// For example, with 3 cars, index 0 disables Left and index 2 disables Right.
		RightButton.interactable = numberCar < countCar - 1;
		this.SetCurrentCar(numberCar);
		//*--* Отображает только тот объект машины, который выбран.
		foreach (GameObject item in CarList)
		{
			item.SetActive(false);
		}
		// CarList must follow PlayerData.playerCars order and hold at least countCar objects.
		CarList[numberCar].SetActive(true);
		MoneyText.text = PlayerData.Gold.ToString();
		// A price is shown only for unbought cars in career mode, and the upgrade button stays
		// hidden until the car is bought. Other modes show GO.
		if (!playerCurrentCar.bought && PlayerData.GameRegime == GameRegime.Career)
		{
			CostText.text = playerCurrentCar.price.ToString();
			CoinSpriteImage.enabled = true;
			UpgradeButton.gameObject.SetActive(false);
		}
		else
		{
			CostText.text = "GO       ";
			CoinSpriteImage.enabled = false;
			UpgradeButton.gameObject.SetActive(true);
		}
		CalculateUpgrades();
		BreaksText.text = "BREAKS: " + brakesValue;
		TiresText.text = "TIRES: " + tiresValue;
		EngineText.text = "ENGINE: " + engineValue;
	}

	public int engineValue;
	public int brakesValue;
	public int tiresValue;
	/// <summary>
	/// Метод для открытия машины, создаёт список увеличивающихся параметров машины.
	/// </summary>
	public void CalculateUpgrades()
	{
		// Brakes, Tires and Clearance are indexed by car, so each needs an entry per car.
		// Clearance feeds the engine value and SteerUpgrade feeds tires.
		brakesValue = GetValue(Brakes[numberCar], playerCurrentCar.BrakeUpgrade);
		tiresValue = GetValue(Tires[numberCar], playerCurrentCar.SteerUpgrade);
		engineValue = GetValue(Clearance[numberCar], playerCurrentCar.EngineUpgrade);
	}


	/// <summary>
	/// Вычисляет значение параметра с учётом улучшений.
	/// </summary>
	/// <param name="startValue">Начальное значение параметра.</param>
	/// <param name="upgradeCount">Уровень улучшения.</param>
	/// <returns>Итоговое значение параметра.</returns>
	int GetValue(float startValue, int upgradeCount)
	{
		// Upgrade level 1 gives the start value. For example, start 5 at level 3 gives 7.
		return (int)(startValue + (upgradeCount - 1));
	}

	/// <summary>
	/// Находит текущую машину игрока; если ни одна не отмечена, выбирает первую.
	/// </summary>
	private void SetInitialCarNumber()
	{
		numberCar = -1;
		for (int i = 0; i < PlayerData.instance.playerCars.Length; i++)
		{
			if (PlayerData.instance.playerCars[i].current)
			{
				numberCar = i;
				break;
			}
		}
		// If no car is flagged current, the first car becomes current.
		if (numberCar == -1)
		{
			numberCar = 0;
			PlayerData.instance.playerCars[0].current = true;
		}
	}

	/// <summary>
	/// устанавливает текущую машину игрока и отмечает её отдельными параметарми в этом списке.
	/// </summary>
	/// <param name="carNumber">Индекс машины.</param>
	public void SetCurrentCar(int carNumber)
	{
		// Afterwards only the chosen car is flagged current. An out-of-range index clears every
		// flag and leaves playerCurrentCar null.
		playerCurrentCar = null;
		for (int i = 0; i < PlayerData.instance.playerCars.Length; i++)
		{
			if (i == carNumber)
			{
				playerCurrentCar = PlayerData.instance.playerCars[i];
				PlayerData.instance.playerCars[i].current = true;
			}
			else
			{
				PlayerData.instance.playerCars[i].current = false;
			}
		}
	}

	/// <summary>
	///  Кнопочка купить.
	/// </summary>
	public void ClickButtonBuy()
	{
		if (playerCurrentCar.bought || PlayerData.GameRegime == GameRegime.Story)
		{ //*--* Если в сюжетном режиме или машина уже куплена, то сохраняет данные и запускает уровень.
			// Without a MenuController in the scene, the click does nothing.
			if (menu)
			{
				PlayerData.instance.SaveData();
				menu.StartGame();
			}
		}
		else if (PlayerData.Gold >= playerCurrentCar.price)
		{ //*--* Иначе идет покупка машины.
			// Not enough gold does nothing. A purchase marks the car bought, deducts the price and
			// refreshes the UI before saving.
			playerCurrentCar.bought = true;
			PlayerData.Gold -= playerCurrentCar.price;
			ShowSelectCar();
			PlayerData.instance.SaveData();
			TapSound.Instance.PlayBuySound();
		}
	}

	/// <summary>
	/// Метод в котором записываетсь голда, по кнопке.
	/// </summary>
	public void ClickButtonCheat()
	{
		// Not saved here, and the money text updates only on the next ShowSelectCar.
		PlayerData.Gold += 10000;
	}
}
