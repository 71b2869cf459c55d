// The example host: loads the scenes on the engine stand-in and plays one session as a player would,
// printing what the screens show. A second run starts from the progress the first one saved.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Frame length in seconds, passed to every PlayerLoop call below, so all waits advance in
    /// steps of the same size.
    /// </summary>
    const float Step = 0.05f;

    static void Show(string line)
    {
        Console.WriteLine("== " + line);
    }

    /// <summary>Presses the shown button of that name, as a player would.</summary>
    public static void Press(string name)
    {
        // Single needs exactly one found button with that name and throws on none or several, so
        // names pressed this way must be unique in the loaded scene.
        UnityEngine.Object.FindObjectsOfType<Button>().Single(button => button.name == name).onClick.Invoke();
    }

    /// <summary>Usage: example [save folder]</summary>
    public static void Main(string[] args)
    {
        // With no argument the save folder stays whatever Application.persistentDataPath already
        // holds.
        if (args.Length > 0)
            Application.persistentDataPath = args[0];
        // The builders are registered before LoadScene asks for the "menu" scene by name.
        Scenes.Register();
        SceneManager.LoadScene("menu");
        PlayerLoop.Run(0.1f, Step);

        ShowExactMessage greeting = PlayerData.instance.showExact;
        Show("Menu: \"" + greeting.GetNewText() + "\"  gold " + PlayerData.Gold);
        // Closes the greeting before the menu buttons are used.
        greeting.GetComponent<Popup>().Close();
        PlayerLoop.Run(0.5f, Step);

        MenuController menu = MenuController.Instance;
        Press("Story");
        Show("Story level map, open levels: " + string.Join(" ", menu.lvl_buttons.Where(b => b.interactable)
            .Select(b => b.GetComponentInChildren<Text>().text)));
        PlayerLoop.Run(0.5f, Step);
        // Clicks the level 1 button directly; its listener, built in Scenes, calls LoadLevel(1)
        // and then OnLevelButtonClick.
        menu.lvl_buttons[0].onClick.Invoke();
        PlayerLoop.Run(0.5f, Step);
        GarageMenu garage = GarageMenu.instance;
        Show("Garage: " + garage.CarList.First(car => car.activeSelf).name + "  [" + garage.CostText.text.Trim() + "]  "
            + garage.BreaksText.text + "  " + garage.TiresText.text + "  " + garage.EngineText.text);
        Press("Buy");
        PlayerLoop.Frame(Step);

        GameManager game = GameManager.instance;
        Show("Scene \"" + SceneManager.GetActiveScene().name + "\", level " + PlayerData.missionLevel + ": "
            + game.taskController.missionTextOnPause.text.Replace("\\n", " ") + "  car " + game.playerCar.name + "  money " + game.moneyText.text);
        ReversTimer countdown = UnityEngine.Object.FindObjectOfType<ReversTimer>();
        string shown = null;
        // Waits frame by frame until the player car's Rigidbody stops being kinematic, which is
        // how the release is detected; the loop has no frame limit.
        while (game.playerTransform.GetComponent<Rigidbody>().isKinematic)
        {
            PlayerLoop.Frame(Step);
            // shown starts as null, so the first value seen while the countdown image is active
            // prints, and later values print only when the text changes.
            if (countdown.text.text != shown && countdown.image.gameObject.activeSelf)
                Show("Countdown: " + (shown = countdown.text.text));
        }
        Show("Go! The car is released.");

        Drive(game);
        Show("Win screen: reward " + game.winMenu.rewardText.text + "  gold " + PlayerData.Gold
            + "  highest story level " + PlayerData.highestLevelStory);
        Show("Progress saved in " + Application.persistentDataPath);
        Application.Quit();
    }

    /// <summary>Drives the car over the route's nav points into the finish, as the physics would report it.</summary>
    static void Drive(GameManager game)
    {
        NavigationController navigation = NavigationController.Instance;
        Collider car = game.playerTransform.GetComponent<Collider>();
        // Each pass puts the car on the path's first point, reports entry, runs half a second and
        // reports exit; it moves on only if the navigation drops reached points from currentPath,
        // and ends when the path is null or empty.
        while (navigation.currentPath != null && navigation.currentPath.Count > 0)
        {
            NavPoint next = navigation.currentPath[0];
            Show("Arrow points to " + next.name + "; driving there");
            game.playerTransform.position = next.transform.position;
            // SendMessage calls OnTriggerEnter on every component of that object that defines it,
            // passing the car's collider as a physics contact would.
            next.gameObject.SendMessage("OnTriggerEnter", car);
            PlayerLoop.Run(0.5f, Step);
            next.gameObject.SendMessage("OnTriggerExit", car);
        }
        GameObject finish = game.taskController.finishPrefab;
        game.playerTransform.position = finish.transform.position;
        Show("Entering the finish");
        // The same entry message as at the nav points, now sent to the finish object.
        finish.SendMessage("OnTriggerEnter", car);
        PlayerLoop.Run(0.5f, Step);
    }
}
