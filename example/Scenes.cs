// The host's part that Unity's editor and scene files play: how the "menu" and "game" scenes are
// built from the game's own classes, with the values the inspector would hold. Art that is missing
// (sprites, clips, meshes) is a blank placeholder.
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Number of story levels: the menu gets this many level buttons, while the task arrays and
    /// setActiveObj get Levels + 1 entries, so an index equals its level number.
    /// </summary>
    public const int Levels = 40;

    /// <summary>Registers the two scenes with the engine stand-in.</summary>
    public static void Register()
    {
        // The builders are passed as delegates and are not called here.
        SceneManager.Register("menu", BuildMenu);
        SceneManager.Register("game", BuildGame);
    }

    /// <summary>
    /// Parents with worldPositionStays false, so the child keeps its local values instead of being
    /// moved to hold its world position; the object is switched active or inactive only after
    /// parenting, and with no parent it stays at the scene root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Sets the world position after parenting, at height 0: MakeAt("Start", null, 0, -5) puts
    /// Start at (0, 0, -5).
    /// </summary>
    static GameObject MakeAt(string name, GameObject parent, float x, float z)
    {
        GameObject go = Make(name, parent);
        go.transform.position = new Vector3(x, 0, z);
        return go;
    }

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Without onClick the button gets no listener here; callers keep the returned Button to hand
    /// it on.
    /// </summary>
    static Button MakeButton(string name, GameObject parent, System.Action onClick = null, bool active = true)
    {
        Button button = Make(name, parent, active).AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A button whose own script handles the click, as the inspector wires it.</summary>
    static T MakeButton<T>(string name, GameObject parent, System.Func<T, System.Action> onClick) where T : Component
    {
        // onClick is asked for the listener only after the script exists, so a method group such
        // as cameraButton.SwitchCameraMode binds to this very instance.
        T script = Make(name, parent).AddComponent<T>();
        script.gameObject.AddComponent<Button>().onClick.AddListener(onClick(script));
        return script;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void SetField(object target, string field, object value)
    {
        // These flags find only a non-public instance field declared on the target's runtime
        // class, not a private one of a base class; a wrong name makes GetField return null and
        // SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A popup whose first child is its backdrop, closed when the scene wakes.</summary>
    static ShowExactMessage MakeMessage(string name)
    {
        GameObject go = Make(name);
        // Back is made before anything else under the popup, so it is the first child, and the
        // message text sits inside it.
        GameObject back = Make("Back", go);
        ShowExactMessage message = go.AddComponent<ShowExactMessage>();
        message.textToChange = MakeText("Message", back);
        go.AddComponent<Popup>().closeOnAwake = true;
        return message;
    }

    static void BuildMenu()
    {
        GameObject camera = Make("Main Camera");
        // The MainCamera tag is what Camera.main looks for; gm.MainCamera below gets this same
        // object.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        ShowExactMessage greeting = MakeMessage("Greeting");
        PlayerData data = Make("PlayerData").AddComponent<PlayerData>();
        // Program reads the greeting through PlayerData.instance.showExact, so the link is made
        // here.
        data.showExact = greeting;
        // The three steering buttons pass types 1, 2 and 3.
        MakeButton("Steering Wheel", null, () => data.SetSteeringType(1));
        MakeButton("Steering Tilt", null, () => data.SetSteeringType(2));
        MakeButton("Steering Buttons", null, () => data.SetSteeringType(3));

        GameObject tapObject = Make("TapSound");
        TapSound tap = tapObject.AddComponent<TapSound>();
        tap.audioSource = tapObject.AddComponent<AudioSource>();
        tap.tapClip = new AudioClip("tap");
        tap.buyClip = new AudioClip("buy");

        MenuController menu = Make("MenuController").AddComponent<MenuController>();
        MakeButton("Story", null, () =>
        {
            // The regime is set before OnSceneChonsen runs; the Career button keeps the same
            // order.
            menu.SetGameRegimeStory();
            menu.OnSceneChonsen("game");
        });
        MakeButton("Career", null, () =>
        {
            menu.SetGameRegimeCareer();
            menu.OnSceneChonsen("game");
        });
        menu.lvl_opened = new Sprite("lvl_opened");
        menu.lvl_completed = new Sprite("lvl_completed");
        menu.lvl_blocked = new Sprite("lvl_blocked");
        menu.levelsContainer = Make("Levels");
        menu.lvl_buttons = new Button[Levels];
        for (int i = 0; i < Levels; i++)
        {
            // level is a fresh local on each pass: a lambda capturing i would share the one loop
            // variable, which ends at 40, so every button would load level 41.
            int level = i + 1;
            Button button = MakeButton("Level " + level, menu.levelsContainer, () =>
            {
                menu.LoadLevel(level);
                menu.OnLevelButtonClick();
            });
            // Every level starts locked, with the blocked sprite and a hidden number label;
            // Program lists open levels by interactable, so opening a level must set that flag.
            button.interactable = false;
            button.gameObject.AddComponent<Image>().sprite = menu.lvl_blocked;
            MakeText("Label", button.gameObject, level.ToString()).enabled = false;
            Make("Lock", button.gameObject).AddComponent<Image>();
            menu.lvl_buttons[i] = button;
        }
        menu.loading = Make("Loading", null, false);

        GameObject garage = Make("Garage", null, false);
        GarageMenu gm = garage.AddComponent<GarageMenu>();
        menu.garage = garage;
        menu.gm = gm;
        // This Garage button sits in the level container and shows the inactive garage; the
        // garage's Back button hides it again.
        MakeButton("Garage", menu.levelsContainer, () => garage.SetActive(true));
        MakeButton("Back", garage, () => garage.SetActive(false));
        gm.MoneyText = MakeText("Money", garage);
        // CostText is a child of the Buy button, so the price is shown on it; Program trims this
        // text.
        gm.CostText = MakeText("Cost", MakeButton("Buy", garage, gm.ClickButtonBuy).gameObject);
        gm.EngineText = MakeText("Engine", garage);
        gm.BreaksText = MakeText("Breaks", garage);
        gm.TiresText = MakeText("Tires", garage);
        gm.UpgradeButton = MakeButton("Upgrade", garage);
        // The arrow direction is passed as 0 for left and 1 for right.
        gm.LeftButton = MakeButton("Left", garage, () => gm.ClickButtonArrow(0));
        gm.RightButton = MakeButton("Right", garage, () => gm.ClickButtonArrow(1));
        gm.cheatButton = MakeButton("Cheat", garage, gm.ClickButtonCheat).gameObject;
        gm.CoinSpriteImage = Make("Coin", garage).AddComponent<Image>();
        gm.CameraGameObject = Make("Garage Camera", garage, false);
        gm.CameraGameObject.AddComponent<Camera>();
        gm.MainCamera = camera;
        gm.CarList = new List<GameObject>();
        // One child per CarType, in enum order and named after it, six in all; Program shows the
        // first active one.
        foreach (CarType type in System.Enum.GetValues(typeof(CarType)))
            gm.CarList.Add(Make(type.ToString(), garage));
        // Six values in each list, as many as CarList holds.
        gm.Brakes = new List<int> { 3, 4, 5, 6, 7, 8 };
        gm.Tires = new List<int> { 4, 4, 5, 5, 6, 7 };
        gm.Clearance = new List<int> { 5, 6, 6, 7, 8, 9 };
        gm.bg = Make("Background");
        gm.par1 = Make("Param 1", garage);
        gm.par2 = Make("Param 2", garage);
        gm.par3 = Make("Param 3", garage);
        gm.gold = Make("Gold", garage);
        // Seven garage controls go into garageUI: both arrows, upgrade, the three parameter
        // objects and gold.
        menu.garageUI = new[] { gm.LeftButton.gameObject, gm.RightButton.gameObject, gm.UpgradeButton.gameObject, gm.par1, gm.par2, gm.par3, gm.gold };
    }

    static void BuildGame()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The follow camera stays enabled and the orbit camera disabled; RCCCarCamera.Init turns
        // toward its playerCar.
        camera.transform.position = new Vector3(0, 10, -20);
        camera.AddComponent<RCCCarCamera>();
        camera.AddComponent<RCCCameraOrbit>().enabled = false;
        // The game scene has its own PlayerData object.
        Make("PlayerData").AddComponent<PlayerData>();

        GameObject audio = Make("AudioManager");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        // AudioManager finds clips by name with Array.Find, so PlaySound("win") uses the first of
        // these, and an unknown name gives a null clip.
        audioManager.clips = new[] { new AudioClip("win"), new AudioClip("fail"), new AudioClip("hydraulic") };
        audioManager.soundSource = audio.AddComponent<AudioSource>();
        audioManager.clipSource = audio.AddComponent<AudioSource>();

        GameObject terrain = Make("Terrain");
        terrain.AddComponent<Collider>();

        // Roads: N0-N1-N2-N3 straight on, and a longer branch N1-N4-N5-N3.
        NavigationController navigation = Make("Navigation").AddComponent<NavigationController>();
        var points = new List<NavPoint>();
        // Rows are (x, z) for N0 to N5, placed at height 0; N4, for instance, is at (40, 70).
        float[,] at = { { 0, 0 }, { 0, 50 }, { 0, 100 }, { 0, 150 }, { 40, 70 }, { 40, 130 } };
        for (int i = 0; i < at.GetLength(0); i++)
        {
            GameObject point = MakeAt("N" + i, navigation.gameObject, at[i, 0], at[i, 1]);
            // Each point gets a sphere collider of radius 5.
            point.AddComponent<SphereCollider>().radius = 5;
            points.Add(point.AddComponent<NavPoint>());
        }
        // links[i] lists the neighbours of Ni, and each link appears in both lists; from N1 the
        // branch N1-N4-N5-N3 measures about 44.7 + 60 + 44.7 = 149.4, against 100 for N1-N2-N3.
        int[][] links = { new[] { 1 }, new[] { 0, 2, 4 }, new[] { 1, 3 }, new[] { 2, 5 }, new[] { 1, 5 }, new[] { 4, 3 } };
        // Links are set in a second pass because ConvertAll needs every NavPoint already made.
        for (int i = 0; i < points.Count; i++)
            points[i].navLinks = System.Array.ConvertAll(links[i], j => points[j]);
        GameObject arrow = PlayerLoop.Prefab(Make("Arrow"));
        arrow.AddComponent<NavigationArrow>();
        arrow.AddComponent<MeshRenderer>();
        // arrowPrefab and markerPrefab are private fields, so they are set by reflection.
        SetField(navigation, "arrowPrefab", arrow);
        SetField(navigation, "markerPrefab", PlayerLoop.Prefab(Make("Marker")));

        // GUI
        GameObject commonGUI = Make("Common GUI", null, false);
        // Common GUI and its Car GUI child both start inactive.
        GameObject commonCarGUI = Make("Car GUI", commonGUI, false);
        GameObject gameGUI = Make("Game GUI");
        Text money = MakeText("Money", gameGUI);
        Text missionText = MakeText("Mission", gameGUI);
        GameObject messages = Make("Task Messages", gameGUI);
        GameObject textObject = Make("Task Message", messages, false);
        MakeText("Text", textObject);
        TextManager textManager = messages.AddComponent<TextManager>();
        // The inactive Task Message object with its Text child goes to TextManager through its
        // private textObject field.
        SetField(textManager, "textObject", textObject);
        // Each of these buttons calls a method of its own script instance.
        MakeButton<CameraButton>("Camera", commonGUI, cameraButton => cameraButton.SwitchCameraMode);
        MakeButton<SkipMission>("Skip", commonGUI, skip => skip.Skip);

        GameObject winObject = Make("Win Screen", null, false);
        // The win screen starts inactive; WinScreen.Show switches it on and writes the reward, and
        // DoubleReward shares that reward text.
        WinScreen win = winObject.AddComponent<WinScreen>();
        win.rewardText = MakeText("Reward", winObject);
        DoubleReward doubleReward = winObject.AddComponent<DoubleReward>();
        doubleReward.money = win.rewardText;
        doubleReward.doubleReward = MakeButton("Double Reward", winObject);
        GameObject lose = Make("Lose Screen", null, false);
        ShowExactMessage exactMessage = MakeMessage("Message");

        GameObject mapObject = Make("Map");
        GameObject mapBack = Make("Back", mapObject);
        MapPopup map = mapObject.AddComponent<MapPopup>();
        mapObject.AddComponent<Popup>().closeOnAwake = true;
        map.MapCamera = Make("Map Camera").AddComponent<Camera>();
        // Euler(90, 0, 0) turns the camera's forward from +z to straight down; at (20, 200, 75) it
        // sits above the middle of the road points, whose x spans 0 to 40 and z spans 0 to 150.
        map.MapCamera.transform.position = new Vector3(20, 200, 75);
        map.MapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // Passing typeof(RectTransform) to the constructor makes the transform a RectTransform,
        // which the cast needs; SetParent then keeps its world position by default.
        map.PlayerMark = (RectTransform)new GameObject("Player Mark", typeof(RectTransform)).transform;
        map.PlayerMark.SetParent(mapBack.transform);
        map.TargetMark = (RectTransform)new GameObject("Target Mark", typeof(RectTransform)).transform;
        map.TargetMark.SetParent(mapBack.transform);
        map.MainTerrain = terrain.transform;
        map.key = KeyCode.M;

        Timer timer = Make("Timer").AddComponent<Timer>();
        timer.enabled = false;
        StoryTimer storyTimer = Make("Story Timer").AddComponent<StoryTimer>();
        storyTimer.enabled = false;
        storyTimer.timerText = MakeText("Time", gameGUI);
        storyTimer.timerObj = Make("Time Icon", gameGUI);
        // Only level 2 has a limit, 90 seconds, matching the timed story task that MakeTasks
        // makes.
        storyTimer.levelTimeData = new[] { new MissionTimeData { level = 2, time = 90 } };
        ReversTimer countdown = Make("Countdown").AddComponent<ReversTimer>();
        countdown.text = MakeText("Count", countdown.gameObject);
        // Program prints countdown values only while this image's object is active.
        countdown.image = Make("Count Image", countdown.gameObject).AddComponent<Image>();
        countdown.timer = timer;
        countdown.storyTimer = storyTimer;

        // Cars, switched on by GameManager.ChooseCar.
        var cars = new List<CarView>();
        // One car per CarType, all inactive, lined up at z = -30 with x = 10 × type, so Tachka3
        // stands at x = 20.
        foreach (CarType type in System.Enum.GetValues(typeof(CarType)))
            cars.Add(MakeCar(type));
        // Bots starts inactive; BotController.Init switches it on.
        GameObject bots = Make("Bots", null, false);
        BotController botController = bots.AddComponent<BotController>();
        GameObject bot = MakeAt("Bot Car", bots, 10, 20);
        bot.AddComponent<Rigidbody>();
        bot.AddComponent<Collider>();
        // CarEvacuation lets a TowController couple this bot and set its block flag.
        bot.AddComponent<CarEvacuation>();
        bot.AddComponent<KostilBody>();

        GameObject pullObject = Make("Pull");
        MonoPull pull = pullObject.AddComponent<MonoPull>();
        GameObject template = Make("Popup Template", Make("Popup", pullObject), false);
        InGamePopup inGamePopup = template.AddComponent<InGamePopup>();
        inGamePopup.text = template.AddComponent<TextMesh>();
        template.AddComponent<MeshRenderer>();
        inGamePopup.TTL = 2;
        inGamePopup.speed = 1;

        // The finish goes to TaskController as finishPrefab; Program moves the car to its position
        // and sends it OnTriggerEnter.
        GameObject finish = PlayerLoop.Prefab(Make("Finish"));
        finish.AddComponent<SphereCollider>().radius = 5;
        finish.AddComponent<MeshRenderer>();
        finish.AddComponent<FinishMission>();
        finish.AddComponent<PlayerCloseToTarget>();
        // Cargo becomes the luggagePrefab of story task 3.
        GameObject cargo = PlayerLoop.Prefab(Make("Cargo"));
        cargo.AddComponent<Rigidbody>();
        cargo.AddComponent<Collider>();
        cargo.AddComponent<Cargo>();

        TaskController taskController = Make("Task Zone").AddComponent<TaskController>();
        taskController.win_screen = win;
        taskController.lose_screen = lose;
        taskController.textManager = textManager;
        taskController.gameGUI = gameGUI;
        taskController.finishPrefab = finish;
        taskController.missionTextOnPause = missionText;
        taskController.timer = timer;
        // Finish A at (0, 155) lies past N3 at (0, 150); Finish B at (45, 135) lies past N5 at
        // (40, 130).
        Transform start = MakeAt("Start", null, 0, -5).transform;
        Transform[] finishes = { MakeAt("Finish A", null, 0, 155).transform, MakeAt("Finish B", null, 45, 135).transform };
        // Story and career get separate arrays from the same builder; only the story array is
        // changed for log delivery.
        taskController.story = MakeTasks("Story", start, finishes, cargo);
        taskController.career = MakeTasks("Career", start, finishes, cargo);

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.loading = Make("Loading", null, false);
        gameManager.map = map;
        gameManager.timer = timer;
        gameManager.showExactMessage = exactMessage;
        gameManager.botController = botController;
        gameManager.pull = pull;
        gameManager.winMenu = win;
        // The same WinScreen serves as winMenu and as taskCompletionMenu.
        gameManager.taskCompletionMenu = win;
        gameManager.taskController = taskController;
        gameManager.moneyText = money;
        gameManager.lose_screen = lose;
        gameManager.lostLogMessage = Make("Lost Log Message", null, false);
        gameManager.textManager = textManager;
        gameManager.commonGUI = commonGUI;
        gameManager.commonCarGUI = commonCarGUI;
        gameManager.loggingTruckSwitchButton = MakeButton("Logging Truck", commonCarGUI);
        // Each On/Off pair calls one method, LowGear or DiffLock; the On button starts inactive
        // and the Off button active.
        gameManager.lowOnButton = MakeButton("Low On", commonCarGUI, gameManager.LowGear, false).gameObject;
        gameManager.lowOffButton = MakeButton("Low Off", commonCarGUI, gameManager.LowGear).gameObject;
        gameManager.diffLockOnButton = MakeButton("Diff Lock On", commonCarGUI, gameManager.DiffLock, false).gameObject;
        gameManager.diffLockOffButton = MakeButton("Diff Lock Off", commonCarGUI, gameManager.DiffLock).gameObject;
        MakeButton("Pause", gameGUI, gameManager.Pause);
        MakeButton("Play", gameGUI, gameManager.Play);
        // Restart and Menu are each made twice, on the win and lose screens, so Press, which needs
        // a single match, cannot tell them apart when both are found.
        MakeButton("Next Level", winObject, gameManager.NextLevel);
        MakeButton("Restart", winObject, gameManager.Restart);
        MakeButton("Menu", winObject, gameManager.Menu);
        MakeButton("Restart", lose, gameManager.Restart);
        MakeButton("Menu", lose, gameManager.Menu);
        gameManager.cars = cars.ToArray();
        // cars[0], Tachka1, starts as playerCar.
        gameManager.playerCar = cars[0];

        // Finish B becomes the tow target in BuildAreas.
        BuildAreas(finishes[1], terrain);
    }

    /// <summary>One task per level; level 0 has no zone, story 2 is timed, story 3 delivers logs.</summary>
    static Task[] MakeTasks(string regime, Transform start, Transform[] finishes, GameObject cargo)
    {
        // Levels + 1 tasks, so tasks[level] needs no offset.
        var tasks = new Task[Levels + 1];
        for (int i = 0; i <= Levels; i++)
        {
            // Reward is 100 + 50 × i, so level 1 pays 150 and level 40 pays 2100; carType is i %
            // 6, so level 7 gets Tachka2; only level 2 ends at Finish B and only level 4 is at
            // night. The description holds a literal backslash-n, which Program replaces with a
            // space.
            tasks[i] = new Task
            {
                startPosition = start,
                finishPosition = finishes[i == 2 ? 1 : 0],
                radius = i == 0 ? 0 : 10,
                reward = 100 + 50 * i,
                special_name = regime + " " + i,
                description = regime + " mission " + i + ":\\nDrive to the finish.",
                carType = (CarType)(i % 6),
                night = i == 4,
            };
        }
        if (regime == "Story")
        {
            tasks[3].actionRequired = ItemType.LogDelivery;
            tasks[3].description = "Deliver the logs.";
            // Two luggage items, as many as the logs made on each car.
            tasks[3].luggageCount = 2;
            tasks[3].luggagePrefab = cargo;
        }
        return tasks;
    }

    static CarView MakeCar(CarType type)
    {
        GameObject car = MakeAt(type.ToString(), null, 10 * (int)type, -30);
        car.SetActive(false);
        car.tag = "Player";
        CarView view = car.AddComponent<CarView>();
        view.type = type;
        // view is the car object itself, not a child model.
        view.view = car;
        car.AddComponent<RCCCarControllerV2>();
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<TowController>();
        // The player car sets its KostilBody's isBot to false; the bot keeps the default.
        car.AddComponent<KostilBody>().isBot = false;
        Make("Wheel", car).AddComponent<WheelCollider>().suspensionDistance = 0.3f;
        GameObject body = Make("Body", car);
        Make("Luggage Point 1", body).AddComponent<Luggage>();
        Make("Luggage Point 2", body).AddComponent<Luggage>();
        Make("Exhaust", car).AddComponent<ParticleSystem>();
        GameObject dirt = Make("DirtParticles", car);
        Make("Dirt Left", dirt, false).AddComponent<ParticleSystem>();
        Make("Dirt Right", dirt, false).AddComponent<ParticleSystem>();
        // Logs and Barrels start inactive; each of the two logs gets a Rope from the car body to
        // the log.
        view.logs = Make("Logs", car, false);
        for (int i = 0; i < 2; i++)
        {
            GameObject log = Make("Log " + i, view.logs);
            log.AddComponent<Rigidbody>();
            log.AddComponent<Log>();
            Rope rope = Make("Rope", log).AddComponent<Rope>();
            rope.startPosition = body.transform;
            rope.endPosition = log.transform;
        }
        view.barrels = Make("Barrels", car, false);
        return view;
    }

    /// <summary>The areas and helpers placed around the level.</summary>
    static void BuildAreas(Transform towTarget, GameObject terrain)
    {
        Make("Cargo Checker").AddComponent<LuggageChecker>();
        SpawnLuggage spawner = Make("Luggage Spawner").AddComponent<SpawnLuggage>();
        spawner.breakForce = 800;
        spawner.breakTorque = 600;
        // SetNewTarget's newTarget is private, so reflection sets it to Finish B.
        SetField(Make("Tow Target Setter").AddComponent<SetNewTarget>(), "newTarget", towTarget);
        // The inactive Checkpoint Target stands on N4's spot at (40, 70), and the Checkpoint on
        // N1's at (0, 50).
        Transform checkpointTarget = MakeAt("Checkpoint Target", null, 40, 70).transform;
        checkpointTarget.gameObject.SetActive(false);
        MakeAt("Checkpoint", null, 0, 50).AddComponent<Checkpoint>().newTarget = checkpointTarget;
        // Cliff and Water lie off both roads; Snow sits between N2 and N3, and the Gate on N2 at
        // (0, 100).
        MakeAt("Cliff", null, 80, 80).AddComponent<LoseTrigger>();
        MakeAt("Water", null, -60, 80).AddComponent<GameOver>();
        MakeAt("Snow", null, 0, 120).AddComponent<SnowTrigger>();
        GameObject gate = MakeAt("Gate", null, 0, 100);
        AnimationTrigger gateTrigger = gate.AddComponent<AnimationTrigger>();
        gateTrigger.Animator = gate.AddComponent<Animator>();
        gateTrigger.NameOfTrigger = "Open";
        // Two task givers stand on the same spot, each with a task that sets only carType.
        foreach (CarType type in new[] { CarType.Tachka1, CarType.Tachka2 })
            MakeAt("Task Giver " + type, null, 30, 0).AddComponent<TaskGiver>().task = new Task { carType = type };
        SetObjActiveOnLevel levelObjects = Make("Level Objects").AddComponent<SetObjActiveOnLevel>();
        levelObjects.story = true;
        // Only index 2 holds an object, hidden at first; the others stay null, and setInactiveObj
        // is an empty array rather than null.
        levelObjects.setActiveObj = new GameObject[Levels + 1];
        levelObjects.setActiveObj[2] = Make("Level 2 Props", null, false);
        levelObjects.setInactiveObj = new SetObjActiveOnLevel.InactiveObjects[0];
        GameObject effect = Make("Smoke Effect");
        effect.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        Make("Horn").AddComponent<AudioSource>().gameObject.AddComponent<SoundPlayer>();
        Make("Tow Sounds").AddComponent<PlayerAnimSounds>();
        MakeButton<WorkWithTime>("Time Button", null, time => time.StartStopTime);
        // Sets the OpenUrl script's link field.
        MakeButton<OpenUrl>("Rate Link", null, url => url.OpenLink).link = "https://example.com/rate";
        TestUI testUI = Make("Test UI").AddComponent<TestUI>();
        testUI.lvl = MakeText("Level", testUI.gameObject);
        testUI.regime = MakeText("Regime", testUI.gameObject);
        // The test labels start hidden.
        testUI.lvl.gameObject.SetActive(false);
        testUI.regime.gameObject.SetActive(false);
        MakeButton<TeleportToFinish>("Teleport", null, teleport => teleport.Teleport);
    }
}
