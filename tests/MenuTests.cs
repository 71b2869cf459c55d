/*
 * Checks the main menu: the level map, the garage and the progress kept between runs. Each test
 * begins with Menu(), which loads the menu scene and closes the greeting popup. It then presses
 * buttons by their label through Program.Press, or calls the menu's handlers directly. Results are
 * read back from the menu's fields, from PlayerData statics, from PlayerPrefs and from the JSON
 * save file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Counts the level buttons a player can press, which are the interactable ones.
    /// </summary>
    static int Open(MenuController menu) { return menu.lvl_buttons.Count(b => b.interactable); }

    [Fact]
    public void LevelMapUnlocksUpToTheRegimesHighestLevel()
    {
        MenuController menu = Menu();
        // The highest levels are set after the menu has loaded and before a regime is picked. With
        // 3 for story, buttons 0 to 2 are open, and the last of them (index 2) shows the opened
        // sprite and its number text, with the image on its second child switched off.
        PlayerData.highestLevelStory = 3;
        PlayerData.highestLevelCareer = 2;
        Program.Press("Story");
        Assert.Equal(3, Open(menu));
        Assert.Same(menu.lvl_opened, menu.lvl_buttons[2].GetComponent<Image>().sprite);
        Assert.True(menu.lvl_buttons[2].GetComponentInChildren<Text>().enabled);
        Assert.False(menu.lvl_buttons[2].transform.GetChild(1).GetComponent<Image>().enabled);

        // The career value set above still holds when the menu is loaded again, so exactly two
        // career buttons open.
        menu = Menu();
        Program.Press("Career");
        Assert.Equal(2, Open(menu));
        Assert.Same(menu.lvl_opened, menu.lvl_buttons[1].GetComponent<Image>().sprite);

        // With a debug build, the career map opens all 40 buttons even though the stored career
        // level is still 2.
        Debug.isDebugBuild = true;
        menu = Menu();
        menu.OpenLevelsCareer();
        Assert.Equal(40, Open(menu));
    }

    [Fact]
    public void StoryLevelSetsItsCarAndHidesTheGarageControls()
    {
        // Story level 8 forces Tachka6 and opens the garage. Every other garage control is hidden,
        // the upgrade button's object is left out of that check, and only the Tachka6 model is
        // shown.
        MenuController menu = Menu();
        Program.Press("Story");
        menu.LoadLevel(8);
        menu.OnLevelButtonClick();
        Assert.Equal(CarType.Tachka6, menu.carType);
        Assert.True(menu.garage.activeSelf);
        Assert.All(menu.garageUI.Where(ui => ui != menu.gm.UpgradeButton.gameObject), ui => Assert.False(ui.activeSelf));
        Assert.Equal(new[] { "Tachka6" }, menu.gm.CarList.Where(car => car.activeSelf).Select(car => car.name));
    }

    [Fact]
    public void GarageArrowsBrowseCarsWithPricesAndUpgrades()
    {
        // The career garage starts on car 0, which is bought. So the left arrow is off, the cost
        // label reads GO with no coin, and Trim ignores any padding around it.
        MenuController menu = Menu();
        Program.Press("Career");
        Program.Press("Garage");
        GarageMenu gm = menu.gm;
        Assert.False(gm.LeftButton.interactable);
        Assert.Equal("GO", gm.CostText.text.Trim());
        Assert.False(gm.CoinSpriteImage.enabled);
        Assert.Equal("BREAKS: 3", gm.BreaksText.text);

        // The upgrade levels of car 1 are set before the arrow press, so the labels shown for it
        // already include them.
        PlayerData.instance.playerCars[1].brakeUpgradeCareer = 3;
        PlayerData.instance.playerCars[1].steerUpgradeCareer = 2;
        gm.RightButton.onClick.Invoke();
        Assert.True(gm.CarList[1].activeSelf && !gm.CarList[0].activeSelf);
        Assert.Equal("3000", gm.CostText.text);
        Assert.True(gm.CoinSpriteImage.enabled);
        Assert.False(gm.UpgradeButton.gameObject.activeSelf);
        Assert.Equal(new[] { "BREAKS: 6", "TIRES: 5", "ENGINE: 6" }, new[] { gm.BreaksText.text, gm.TiresText.text, gm.EngineText.text });

        // Four more presses reach the car at index 5, where the right arrow switches off and the
        // left one stays on.
        for (int i = 0; i < 4; i++)
            gm.RightButton.onClick.Invoke();
        Assert.False(gm.RightButton.interactable);
        Assert.True(gm.LeftButton.interactable);
        Program.Press("Back");
        Assert.False(menu.garage.activeSelf);
    }

    [Fact]
    public void BuyingACareerCarTakesThePriceOnlyWithEnoughGold()
    {
        MenuController menu = Menu();
        Program.Press("Career");
        Program.Press("Garage");
        Frames(0.1f);
        // The arrow moves to car 1, priced 3000. With the starting 1500 gold the purchase is
        // refused and no gold is taken.
        menu.gm.ClickButtonArrow(1);
        menu.gm.ClickButtonBuy();
        Assert.False(PlayerData.instance.playerCars[1].bought);
        Assert.Equal(1500, PlayerData.Gold);

        // With 5000 gold the same click buys the car and leaves 5000 − 3000 = 2000. That amount
        // appears in PlayerPrefs under GoldCurrent, and the bought flag appears in the save file.
        PlayerData.Gold = 5000;
        menu.gm.ClickButtonBuy();
        Assert.True(PlayerData.instance.playerCars[1].bought);
        Assert.Equal(2000, PlayerData.Gold);
        Assert.Equal(2000, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.True(Saved.cars[1].bought);
    }

    [Fact]
    public void GoSavesTheChoiceAndLoadsTheGameForThatLevel()
    {
        // Play walks menu, regime, level, garage and GO. After that the game scene is active, the
        // save file records mission 2, and the task controller runs story task 2.
        GameManager game = Play(GameRegime.Story, 2);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Saved.missionLevel);
        Assert.Equal(GameRegime.Story, PlayerData.GameRegime);
        Assert.Same(game.taskController.story[2], game.taskController.currentTask);
    }

    [Fact]
    public void ProgressStartsWithDefaultsThenIsReadBackAfterARestart()
    {
        // A first run with no save gives 1500 gold, story level 1 and six cars with only the first
        // bought. It also shows the greeting for new players.
        MenuController menu = Menu();
        Assert.Equal(1500, PlayerData.Gold);
        Assert.Equal(1, PlayerData.highestLevelStory);
        Assert.Equal(6, PlayerData.instance.playerCars.Length);
        Assert.True(PlayerData.instance.playerCars[0].bought && !PlayerData.instance.playerCars[1].bought);
        Assert.StartsWith("We’ve been looking", PlayerData.instance.showExact.GetNewText());

        // Opening the garage and pressing the tilt steering button stores steering type 2. After
        // SaveData and a restart, the gold, the car and the steering come back, and the greeting
        // changes to the one for returning players.
        Program.Press("Garage");
        Program.Press("Steering Tilt");
        PlayerData.Gold = 2500;
        PlayerData.highestLevelStory = 3;
        PlayerData.instance.playerCars[2].bought = true;
        PlayerData.instance.SaveData();
        Restart();
        Assert.Equal(2500, PlayerData.Gold);
        Assert.True(PlayerData.instance.playerCars[2].bought);
        Assert.StartsWith("Welcome back", PlayerData.instance.showExact.GetNewText());
        Assert.Equal(2, PlayerData.steeringType);

        // This run quits from the menu without opening the garage.
        Restart();
        Assert.True(PlayerData.instance.playerCars[2].bought);
        Assert.Equal(3, PlayerData.highestLevelStory);

        // The save file is overwritten with text that is not JSON while the program is stopped.
        // The next start loses car 2, and the file then holds a fresh save in which car 2 is not
        // bought.
        Restart(() => File.WriteAllText(SaveFile, "not json"));
        Assert.False(PlayerData.instance.playerCars[2].bought);
        Assert.False(Saved.cars[2].bought);

        // ClearData also removes the gold key from PlayerPrefs.
        PlayerData.instance.ClearData();
        Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
    }
}
