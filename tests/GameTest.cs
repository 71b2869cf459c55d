using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in its own save folder on a clean engine, loads the example's scenes and acts as
/// the player (buttons, or the handlers that have none), the physics (trigger messages) or the clock (frames) would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.persistentDataPath = saveFolder;
        Debug.isDebugBuild = false;
        NewProcess();
        Scenes.Register();
    }

    /// <summary>A new process starts with the game's statics at their defaults.</summary>
    static void NewProcess()
    {
        PlayerData.currentCar = 0;
        PlayerData.missionLevel = 0;
        PlayerData.highestLevelStory = 0;
        PlayerData.steeringType = 0;
        PlayerData.tutorialCompleted = 0;
        PlayerData.GameRegime = default(GameRegime);
        GarageMenu.instance = null;
    }

    public void Dispose()
    {
        Application.Quit();
        Directory.Delete(saveFolder, true);
    }

    protected static void Frames(float seconds) { PlayerLoop.Run(seconds, 0.05f); }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected string SaveFile { get { return saveFolder + "/playerDatav0_1.dat"; } }

    protected GameData Saved { get { return JsonUtility.FromJson<GameData>(File.ReadAllText(SaveFile)); } }

    /// <summary>Loads the menu and closes the greeting.</summary>
    protected static MenuController Menu()
    {
        SceneManager.LoadScene("menu");
        Frames(0.1f);
        PlayerData.instance.showExact.GetComponent<Popup>().Close();
        return MenuController.Instance;
    }

    /// <summary>Restarts the program: quits, then loads the menu again from the same save folder.</summary>
    protected static MenuController Restart(Action whileStopped = null)
    {
        Application.Quit();
        whileStopped?.Invoke();
        NewProcess();
        SceneManager.LoadScene("menu");
        Frames(0.1f);
        return MenuController.Instance;
    }

    /// <summary>Menu, regime, level, garage and GO, as a player picks a mission; the game scene is loaded.</summary>
    protected static GameManager Play(GameRegime regime, int level, Action<GarageMenu> inGarage = null)
    {
        MenuController menu = Menu();
        Program.Press(regime == GameRegime.Story ? "Story" : "Career");
        menu.gameRegime = regime;
        menu.LoadLevel(level);
        menu.OnLevelButtonClick();
        Program.Press("Garage");
        Frames(0.1f);
        inGarage?.Invoke(menu.gm);
        menu.gm.ClickButtonBuy();
        Frames(0.1f);
        return GameManager.instance;
    }

    /// <summary>Plays past the countdown, so the car is released.</summary>
    protected static GameManager PlayAndGo(GameRegime regime, int level)
    {
        GameManager game = Play(regime, level);
        Frames(3.5f);
        return game;
    }

    protected static Collider Car { get { return GameManager.instance.playerTransform.GetComponent<Collider>(); } }

    protected static void Enter(Component area, Component other = null) { area.gameObject.SendMessage("OnTriggerEnter", (other ?? Car).GetComponent<Collider>()); }

    protected static void Exit(Component area, Component other = null) { area.gameObject.SendMessage("OnTriggerExit", (other ?? Car).GetComponent<Collider>()); }

    protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + " but was " + actual);
    }
}
