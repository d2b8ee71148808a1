// The start: does the engine's part for the menu scene. It builds the scene's objects with their
// inspector values, sends Awake and Start, then reads typed commands, each followed by one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // The ship prefabs
    static readonly (string name, int price, float sensitivity, float handling, float energy, string ability)[] ships =
    {
        ("Sparrow", 250, 0.4f, 0.5f, 0.3f, "Steady aim: bullets spread less"),
        ("Falcon", 500, 0.5f, 0.6f, 0.4f, "Quick turn: rolls out of a hit"),
        ("Hornet", 1000, 0.7f, 0.4f, 0.5f, "Twin sting: fires two bullets"),
        ("Raven", 2000, 0.6f, 0.7f, 0.6f, "Night flight: enemies aim later"),
        ("Comet", 4000, 0.8f, 0.8f, 0.5f, "Afterburner: dashes forward"),
        ("Titan", 8000, 0.5f, 0.6f, 1f, "Heavy hull: takes a third less damage"),
        ("Nova", 16000, 0.9f, 0.9f, 0.8f, "Supernova: clears the screen once"),
    };

    /// <summary>
    /// Creates a new GameObject with the given name and attaches a T to it; callers reach the
    /// object itself through the returned component's gameObject.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// Loads the menu scene as the engine would: builds its objects with the values the scene holds,
    /// then sends Awake to them all and Start, the ad manager first. Returns the objects that get Update.
    /// </summary>
    public static List<GameObject> LoadMenuScene()
    {
        // Loads the scene first so that the active scene's name is "MenuScene"; Main compares
        // against that name after each command to detect that the menu has left.
        SceneManager.LoadScene("MenuScene");

        AdsNetworkManager ads = Add<AdsNetworkManager>("AdsNetworkManager");
        // Sets the interstitial cooldown in minutes; a test sets it to -1 so that the cooldown has
        // always passed.
        ads.timeShowInterstitialInMinute = 1;
        GameServiceController services = Add<GameServiceController>("GameServiceController");

        MenuSceneController menu = Add<MenuSceneController>("MenuSceneController");
        // The displayed ship's model is placed under this holder, and Update turns it; the arrow
        // test expects it to hold exactly one child at a time.
        menu.spaceShipPositionHolder = new GameObject("SpaceShipPositionHolder").transform;
        menu.MainContent = Add<EasyTween>("MainContent");
        menu.StoreContent = Add<EasyTween>("StoreContent");
        menu.SettingContent = Add<EasyTween>("SettingContent");
        // Only MainContent starts active, so at start PrintScreen and the tests list just that
        // panel as open.
        menu.StoreContent.gameObject.SetActive(false);
        menu.SettingContent.gameObject.SetActive(false);
        menu.shipNameText = Add<Text>("ShipName");
        menu.shipPriceText = Add<Text>("ShipPrice");
        menu.playerMoneyText = Add<Text>("PlayerMoney");
        menu.abilityText = Add<Text>("Ability");
        menu.sensitivityBar = Add<Image>("SensitivityBar");
        menu.handlingBar = Add<Image>("HandlingBar");
        menu.energyBar = Add<Image>("EnergyBar");
        // Both buttons are plain objects with no component; Press and PrintScreen only read
        // whether they are active.
        menu.playButton = new GameObject("PlayButton");
        menu.buyButton = new GameObject("BuyButton");
        // Each tuple becomes one ship component, and the resulting array order fixes what the
        // arrows step through.
        menu.spaceShipList = ships.Select((ship, i) =>
        {
            SpaceshipController prefab = Add<SpaceshipController>(ship.name);
            // The index becomes the id, 0 for Sparrow up to 6 for Nova, and the saved purchase and
            // energy level are keyed by that id.
            prefab.id = i;
            (prefab.shipName, prefab.price, prefab.sensitivity, prefab.handling, prefab.energy, prefab.bonusLabel) = ship;
            return prefab;
        }).ToArray();

        // The store row is the energy regeneration upgrade; its level bar shows the level of the
        // ship that is currently displayed.
        StoreItemController store = Add<StoreItemController>("EnergyUpgrade");
        store.itemType = StoreItemController.StoreItemType.UPGRADE;
        store.title = "Energy regeneration";
        store.titleText = Add<Text>("Title");
        store.descriptionText = Add<Text>("Description");
        store.priceText = Add<Text>("Price");
        // This field is the upgrade button's label, a Text: PrintScreen prints it, and at the top
        // level the tests expect it to read "Maximum".
        store.buyButton = Add<Text>("UpgradeButtonText");
        store.upgradeButton = Add<Button>("UpgradeButton");
        store.levelBar = Add<UpgradeBarController>("LevelBar");
        store.levelBar.levelImage = Add<Image>("LevelBarFill");
        menu.storeItemController = store;

        // Only these four objects get Awake, Start and Update; the ship prefabs and UI parts only
        // hold values. The list order puts the ad manager first.
        List<GameObject> scene = new List<GameObject> { ads.gameObject, services.gameObject, menu.gameObject, store.gameObject };
        // Awake goes to every object before any Start, so each Start can rely on the other objects
        // having already run their Awake.
        scene.ForEach(o => o.SendMessage("Awake"));
        scene.ForEach(o => o.SendMessage("Start"));
        return scene;
    }

    public static void Main()
    {
        // The static Instance properties are read after the load, once Awake and Start have run.
        List<GameObject> scene = LoadMenuScene();
        MenuSceneController menu = MenuSceneController.Instance;
        AdsNetworkManager ads = AdsNetworkManager.Instance;
        // Every command is one word; buttons that can be hidden are wrapped in Press, and the rest
        // call the handler directly.
        Dictionary<string, Action> commands = new Dictionary<string, Action>
        {
            { "left", menu.LeftArrowOnClick },
            { "right", menu.RightArrowOnClick },
            { "settings", menu.SettingButtonOnClick },
            { "store", menu.StoreButtonOnClick },
            { "back", menu.BackButtonOnClick },
            { "buy", Press(menu.buyButton, menu.BuyButtonOnClick) },
            { "upgrade", Press(menu.storeItemController.upgradeButton.gameObject, menu.UpgradeButtonOnClick) },
            { "play", Press(menu.playButton, menu.PlayButtonOnClick) },
            { "reward", menu.RewardButtonOnClick },
            { "interstitial", ads.ShowInterstitialAd },
            { "banner", ads.ShowBannerAd },
            { "hide-banner", ads.HideBannerAd },
            { "destroy-banner", ads.DestroyBannerAd },
            { "escape", () => Input.keysUp.Add(KeyCode.Escape) },
            { "click", HeyzapAds.TapAdOnScreen },
        };
        // Shows the state left by Start before the first command is read.
        PrintScreen(menu);

        string command;
        // Reading stops at the end of input, where ReadLine gives null, or at "quit".
        while ((command = Console.ReadLine()) != null && command != "quit")
        {
            // The lookup uses the trimmed word, but the error message echoes the raw input.
            if (!commands.TryGetValue(command.Trim(), out Action action))
            {
                Console.WriteLine("Unknown command: " + command + ". Commands: " + string.Join(", ", commands.Keys) + ", quit");
                continue;
            }
            // If the action loaded another scene, for example "play" loading GamePlay, the loop
            // ends without running a frame.
            action();
            // GamePlay is not part of this project
            if (SceneManager.GetActiveScene().name != "MenuScene") return;

            // One frame per command: Update goes to the four scene objects, then the released keys
            // are cleared, so "escape" lasts for exactly one Update.
            scene.ForEach(o => o.SendMessage("Update"));
            Input.keysUp.Clear();
            PrintScreen(menu);
        }
    }

    // A button whose object is hidden can't be pressed
    static Action Press(GameObject button, Action onClick)
    {
        // The button's active state is read when the command runs, not when the table is built, so
        // buy and play follow whatever Update or a purchase last set.
        return () =>
        {
            if (button.activeSelf) onClick();
            else Console.WriteLine(button.name + " is not shown");
        };
    }

    /// <summary>
    /// Prints three lines: credits and the ship's texts; the stat bars, which button is shown, the
    /// open panels and the holder's turn; then the store row.
    /// </summary>
    static void PrintScreen(MenuSceneController menu)
    {
        StoreItemController store = menu.storeItemController;
        // Only active panels are named, so between animations more than one panel can show.
        EasyTween[] panels = { menu.MainContent, menu.StoreContent, menu.SettingContent };
        Console.WriteLine("> Credits " + menu.playerMoneyText.text + " | " + menu.shipNameText.text + " | " + menu.shipPriceText.text
            + " | " + menu.abilityText.text);
        Console.WriteLine("  Sensitivity " + menu.sensitivityBar.fillAmount + ", handling " + menu.handlingBar.fillAmount
            + ", energy " + menu.energyBar.fillAmount + " | " + (menu.playButton.activeSelf ? "Play" : "Buy") + " button"
            + " | Open: " + string.Join(", ", panels.Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name))
            + " | Ship turned " + menu.spaceShipPositionHolder.eulerAngles.y + " deg");
        // When the upgrade button is hidden, its label is not printed, and "no button" is printed
        // instead.
        Console.WriteLine("  Store: " + store.titleText.text + " | " + store.priceText.text + " | "
            + (store.upgradeButton.gameObject.activeSelf ? store.buyButton.text + " button" : "no button") + " | level " + store.levelBar.level + "/5");
    }
}
