/*
 * Plays missions in the game scene and checks their setup, the countdown and the timers,
 * navigation, driving controls and the end screens. Most tests start with Play, which goes through
 * menu and garage to the game scene. Others use PlayAndGo, which also runs 3.5 s of frames past
 * the countdown. The tests then stand in for the physics by sending trigger and collision messages
 * straight to objects, and for the clock through Frames, PlayerLoop.Frame and PlayerLoop.Run.
 * Results are read from GameManager.instance, from objects found by type, from PlayerPrefs and
 * from the save file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    [Fact]
    public void CareerMissionStartsWithTheCurrentCarAtTheStart()
    {
        // In the garage the player gets 5000 gold and buys car 1, so the mission starts with
        // Tachka2 and 5000 − 3000 = 2000 gold on the money label.
        GameManager game = Play(GameRegime.Career, 1, garage =>
        {
            PlayerData.Gold = 5000;
            garage.ClickButtonArrow(1);
            garage.ClickButtonBuy();
        });
        TaskController task = game.taskController;
        // The pause text keeps a literal backslash and n, while the on-screen mission text has a
        // real line break. The zone radius is 10, and the finish marker sits at the task's finish
        // point.
        Assert.Equal("Career mission 1:\\nDrive to the finish.", task.missionTextOnPause.text);
        Assert.Equal("Career mission 1:\nDrive to the finish.", game.textManager.GetComponentInChildren<Text>().text);
        Assert.Equal(10, task.GetComponent<SphereCollider>().radius);
        AssertNear(task.currentTask.finishPosition.position, task.finishPrefab.transform.position);

        Assert.Equal(CarType.Tachka2, game.playerCar.type);
        Assert.Equal(new[] { CarType.Tachka2 }, game.cars.Where(c => c.gameObject.activeSelf).Select(c => c.type));
        // Before the countdown ends, the car waits at its start point with a kinematic rigidbody,
        // and both cameras follow it.
        AssertNear(new Vector3(0, 0.3f, -5), game.playerTransform.position);
        Assert.True(game.playerTransform.GetComponent<Rigidbody>().isKinematic);
        Assert.True(game.playerTransform.Find("Exhaust").gameObject.activeSelf);
        Assert.Same(game.playerTransform, Find<RCCCarCamera>().playerCar);
        Assert.Same(game.playerTransform, Find<RCCCameraOrbit>().target);
        Assert.Equal("2000", game.moneyText.text);
    }

    [Fact]
    public void TaskAcceptScreenPlaysTheTasksCarLiftedForTachka6()
    {
        GameManager game = Play(GameRegime.TaskAcceptScreen, 5);
        Assert.Equal(CarType.Tachka6, game.playerCar.type);
        // Tachka6 starts 1 m higher than Tachka2, at y 1.3 instead of 0.3.
        AssertNear(new Vector3(0, 1.3f, -5), game.playerTransform.position);
    }

    [Fact]
    public void LevelWithoutRadiusHasNoZoneAndLogDeliverySwitchesLogsOn()
    {
        // Story level 0 has no zone radius, so its sphere collider is switched off and the car
        // already counts as in the right zone. Level 3 carries logs, and its logging truck switch
        // button is disabled.
        GameManager game = Play(GameRegime.Story, 0);
        Assert.False(game.taskController.GetComponent<SphereCollider>().enabled);
        Assert.True(game.taskController.correct_zone);

        game = Play(GameRegime.Story, 3);
        Assert.True(game.playerCar.logs.activeSelf);
        Assert.False(game.loggingTruckSwitchButton.interactable);
    }

    [Fact]
    public void CountdownReleasesTheCarAndStartsTheTimers()
    {
        GameManager game = Play(GameRegime.Story, 1);
        ReversTimer countdown = Find<ReversTimer>();
        var shown = new List<string>();
        // Eighty frames of 0.05 s make 4 s. A text is recorded only when it differs from the last
        // one, so the countdown shows exactly 3, 2 and 1 and never changes again once it ends.
        for (int i = 0; i < 80; i++)
        {
            PlayerLoop.Frame(0.05f);
            if (shown.LastOrDefault() != countdown.text.text)
                shown.Add(countdown.text.text);
        }
        Assert.Equal(new[] { "3", "2", "1" }, shown);
        // When the countdown is over, both timers run, the countdown image is hidden and the car
        // is no longer kinematic.
        Assert.True(countdown.timer.enabled && countdown.storyTimer.enabled);
        Assert.False(countdown.image.gameObject.activeSelf);
        Assert.False(game.playerTransform.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void StoryTimeLimitEndsTheGameUnlessTheMissionWasCompleted()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 2);
        StoryTimer timer = Find<StoryTimer>();
        // After 1.1 s the display reads 01:29, so level 2 allows 90 s. Another 90 s in 0.5 s
        // steps, which is 180 frames, runs the limit out and shows the lose screen.
        Frames(1.1f);
        Assert.Equal("01:29", timer.timerText.text);
        PlayerLoop.Run(90, 0.5f);
        Assert.True(game.lose_screen.activeSelf);

        game = PlayAndGo(GameRegime.Story, 2);
        timer = Find<StoryTimer>();
        // When the finish is reached first and play resumes, 91 more seconds bring no loss, and
        // the timer object is hidden.
        Enter(game.taskController.finishPrefab.transform);
        game.Play();
        PlayerLoop.Run(91, 0.5f);
        Assert.False(game.lose_screen.activeSelf);
        Assert.False(timer.gameObject.activeSelf);
    }

    /// <summary>
    /// Names of the route points still ahead, in order.
    /// </summary>
    static string[] Route() { return NavigationController.Instance.currentPath.Select(p => p.name).ToArray(); }

    /// <summary>
    /// The navigation point of that name among the children of the navigation controller.
    /// </summary>
    static NavPoint Point(string name) { return Find<NavigationController>().GetComponentsInChildren<NavPoint>().First(p => p.name == name); }

    [Fact]
    public void NavigationFollowsTheShortestRouteAndReroutes()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        // Reaching N0 removes it from the route. A bot's collider entering N1 leaves the route
        // unchanged at three points.
        Assert.Equal(new[] { "N0", "N1", "N2", "N3" }, Route());
        Enter(Point("N0"));
        Assert.Equal(new[] { "N1", "N2", "N3" }, Route());
        Enter(Point("N1"), game.botController.transform.GetChild(0));
        Assert.Equal(3, Route().Length);

        // Entering N4, which is off the route, reroutes the car through N5 to N3. After 3 s the
        // arrow's horizontal heading points at N5 within 0.02.
        Enter(Point("N4"));
        Assert.Equal(new[] { "N5", "N3" }, Route());
        Transform arrow = Find<NavigationArrow>().transform;
        Frames(3);
        Vector3 toTarget = Vector3.ProjectOnPlane(Point("N5").transform.position - arrow.position, Vector3.up).normalized;
        AssertNear(toTarget, Vector3.ProjectOnPlane(arrow.forward, Vector3.up).normalized, 0.02f);

        // From N2 the route goes straight to N3. Reaching N3 empties the route, and the arrow is
        // gone one frame later because Destroy acts at the end of the frame.
        Enter(Point("N2"));
        Assert.Equal(new[] { "N3" }, Route());
        Enter(Point("N3"));
        Assert.Empty(Route());
        Frames(0.1f);
        Assert.Null(Find<NavigationArrow>());

        // A new tracking with an unreachable leg cancels the old one.
        NavigationController.Instance.StartTracking(new List<NavPoint> { Point("N0"), Point("N3") });
        // The lone point is made at run time with no links, so no leg reaches it. The Enter and
        // EndTracking calls that follow must leave no arrow behind.
        var lone = new GameObject("Lone").AddComponent<NavPoint>();
        lone.navLinks = new NavPoint[0];
        NavigationController.Instance.StartTracking(new List<NavPoint> { Point("N0"), lone });
        Enter(Point("N1"));
        NavigationController.Instance.EndTracking();
        Frames(0.1f);
        Assert.Null(Find<NavigationArrow>());
    }

    [Fact]
    public void MapKeyOpensAndClosesTheMap()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        MapPopup map = game.map;
        // The loop runs twice, so reopening after a close is checked as well.
        for (int open = 0; open < 2; open++)
        {
            // Pressing M opens the map popup, pauses time and switches the map camera on. The
            // player mark's x matches the map camera's screen point for the car's position offset
            // by the terrain's position, to 3 decimals.
            Input.PressKey(KeyCode.M);
            PlayerLoop.Frame(0.05f);
            Assert.True(map.GetComponent<Popup>().Back.activeSelf);
            Assert.Equal(0, Time.timeScale);
            Assert.True(map.MapCamera.enabled);
            Vector2 mark = map.MapCamera.WorldToScreenPoint(game.playerTransform.position + map.MainTerrain.position);
            Assert.Equal(mark.x, map.PlayerMark.anchoredPosition.x, 3);

            // A second M press closes the popup, restores a time scale of 1 and switches the map
            // camera off.
            Input.PressKey(KeyCode.M);
            PlayerLoop.Frame(0.05f);
            Assert.False(map.GetComponent<Popup>().Back.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Assert.False(map.MapCamera.enabled);
        }
    }

    [Fact]
    public void DrivingModesToggleAndUndo()
    {
        GameManager game = Play(GameRegime.Story, 1);
        RCCCarControllerV2 car = game.playerTransform.GetComponent<RCCCarControllerV2>();
        Assert.True(!game.lowOnButton.activeSelf && !game.diffLockOnButton.activeSelf);
        // Each Diff Lock press switches the lock and automatic gears in opposite directions, and
        // shows the button that undoes it.
        Program.Press("Diff Lock Off");
        Assert.True(car.difflock && !car.automaticGear && game.diffLockOnButton.activeSelf);
        Program.Press("Diff Lock On");
        Assert.True(!car.difflock && car.automaticGear && game.diffLockOffButton.activeSelf);

        // The low range doubles torque from 500 to 1000 and halves top speed from 120 to 60. Low
        // On restores both values.
        Program.Press("Low Off");
        Assert.Equal(new[] { 1000f, 60f }, new[] { car.engineTorque, car.maxspeed });
        Program.Press("Low On");
        Assert.Equal(new[] { 500f, 120f }, new[] { car.engineTorque, car.maxspeed });

        // Steering type 2 uses tilt and type 1 uses the wheel. The last choice, 1, is saved.
        game.SetStereringType(2);
        Assert.True(car.useAccelerometerForSteer && !car.steeringWheelControl);
        game.SetStereringType(1);
        Assert.True(!car.useAccelerometerForSteer && car.steeringWheelControl);
        Assert.Equal(1, Saved.steeringType);

        // The camera button swaps to the orbit camera, which faces the car, and a second press
        // swaps back to the car camera.
        Program.Press("Camera");
        Assert.True(Find<RCCCameraOrbit>().enabled && !Find<RCCCarCamera>().enabled);
        Transform camera = Find<RCCCameraOrbit>().transform;
        AssertNear((game.playerTransform.position - camera.position).normalized, camera.forward);
        Program.Press("Camera");
        Assert.True(!Find<RCCCameraOrbit>().enabled && Find<RCCCarCamera>().enabled);
    }

    [Fact]
    public void FinishShowsTheRewardSavesGoldAndUnlocksTheNextLevel()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        // Reaching the finish of story level 1 shows a reward of 150 and saves 1500 + 150 = 1650
        // gold. It also unlocks level 2 and pauses time.
        Enter(game.taskController.finishPrefab.transform);
        Assert.True(game.winMenu.gameObject.activeSelf);
        Assert.Equal("150", game.winMenu.rewardText.text);
        Assert.Equal(1650, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.Equal(2, Saved.highestLevelStory);
        Assert.Equal(0, Time.timeScale);
        // The scene load happens on the next frame, so a frame is run before the active scene is
        // checked.
        Program.Press("Menu");
        PlayerLoop.Frame(0.05f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        // Finishing level 40 leaves the highest level at 40, so nothing is unlocked past the last
        // level.
        PlayerData.highestLevelStory = 40;
        game = PlayAndGo(GameRegime.Story, 40);
        Enter(game.taskController.finishPrefab.transform);
        Assert.Equal(40, PlayerData.highestLevelStory);
    }

    [Fact]
    public void EachLossEndsTheRunOnceAndTheThirdShowsTheMessage()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 3);
        LoseTrigger cliff = Find<LoseTrigger>();
        // A second trigger on the same run adds no loss. The first one shows the lose screen,
        // hides the game GUI and pauses time.
        Enter(cliff);
        Enter(cliff);
        Assert.Equal(1, PlayerData.instance.counterOfLoses);
        Assert.True(game.lose_screen.activeSelf && !game.taskController.gameGUI.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Program.Press("Restart");
        Frames(3.5f);
        game = GameManager.instance;
        Log log = game.playerCar.logs.GetComponentInChildren<Log>();
        // A log hitting the terrain is the second kind of loss. It shows the lost log message and
        // switches off every rope's line.
        log.gameObject.SendMessage("OnCollisionEnter", new Collision(game.map.MainTerrain.GetComponent<Collider>()));
        Assert.True(game.lostLogMessage.activeSelf && game.lose_screen.activeSelf);
        Assert.All(game.playerCar.GetComponentsInChildren<Rope>(), rope => Assert.False(rope.lr.enabled));

        Program.Press("Restart");
        Frames(3.5f);
        game = GameManager.instance;
        // Cargo leaving the luggage check is the third loss. The loss counter starts again from 0
        // and a message popup is shown.
        Exit(Find<LuggageChecker>(), Find<Cargo>());
        Assert.True(game.lose_screen.activeSelf);
        Assert.Equal(0, PlayerData.instance.counterOfLoses);
        Assert.True(game.showExactMessage.GetComponent<Popup>().Back.activeSelf);
        Assert.StartsWith("We are not making", game.showExactMessage.GetNewText());
        Program.Press("Menu");
        PlayerLoop.Frame(0.05f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseRestartMenuAndLevelButtons()
    {
        GameManager game = Play(GameRegime.Story, 1);
        Program.Press("Pause");
        Assert.Equal(0, Time.timeScale);
        Program.Press("Play");
        Assert.Equal(1, Time.timeScale);

        // Each of these buttons is pressed after Skip, which shows the win screen, as the skip
        // test below checks. Restart shows the loading screen at once and brings a new GameManager
        // one frame later.
        Program.Press("Skip");
        Program.Press("Restart");
        Assert.True(game.loading.activeSelf);
        PlayerLoop.Frame(0.05f);
        Assert.NotSame(game, GameManager.instance);

        Program.Press("Skip");
        // Next Level after mission 1 saves mission 2 and runs story task 2.
        Program.Press("Next Level");
        PlayerLoop.Frame(0.05f);
        Assert.Equal(2, Saved.missionLevel);
        Assert.Same(GameManager.instance.taskController.story[2], GameManager.instance.taskController.currentTask);

        // LoadLast plays the highest unlocked story level, which is 7 here.
        PlayerData.highestLevelStory = 7;
        GameManager.instance.LoadLast();
        PlayerLoop.Frame(0.05f);
        Assert.Equal(7, PlayerData.missionLevel);
        Assert.Same(GameManager.instance.taskController.story[7], GameManager.instance.taskController.currentTask);

        // Next Level after mission 40 returns to the menu instead of loading a level.
        PlayerData.missionLevel = 40;
        Program.Press("Skip");
        Program.Press("Next Level");
        PlayerLoop.Frame(0.05f);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RewardedAdPaysTheRewardAgain()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        Enter(game.taskController.finishPrefab.transform);
        DoubleReward doubleReward = game.winMenu.GetComponent<DoubleReward>();
        // Watching the ad pays the 150 reward again, so 1650 becomes 1800 both in memory and in
        // PlayerPrefs. The label shows 300 and the button switches off.
        doubleReward.doubleReward.onClick.Invoke();
        Assert.Equal(1800, PlayerData.Gold);
        Assert.Equal(1800, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.Equal("300", doubleReward.money.text);
        Assert.False(doubleReward.doubleReward.interactable);

        // A task without a reward pays the doubled 150.
        Restart();
        // After the restart the gold carried over is 1800, and it ends at 1950.
        game = PlayAndGo(GameRegime.Story, 1);
        game.taskController.currentTask.reward = 0;
        Enter(game.taskController.finishPrefab.transform);
        doubleReward = game.winMenu.GetComponent<DoubleReward>();
        doubleReward.doubleReward.onClick.Invoke();
        Assert.Equal(1950, PlayerData.Gold);
        Assert.Equal("300", doubleReward.money.text);
    }

    [Fact]
    public void SkipMissionShowsTheWinScreenAndUnlocksTheNextLevel()
    {
        GameManager game = PlayAndGo(GameRegime.Story, 1);
        // Skip acts like a finish: it shows the win screen with 150, takes gold to 1650, saves
        // level 2 as unlocked and hides the common GUI.
        Program.Press("Skip");
        Assert.True(game.winMenu.gameObject.activeSelf);
        Assert.Equal("150", game.winMenu.rewardText.text);
        Assert.Equal(1650, PlayerData.Gold);
        Assert.Equal(2, Saved.highestLevelStory);
        Assert.False(game.commonGUI.activeSelf);
    }
}
