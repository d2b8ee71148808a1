using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// Drives the menu scene. It shows one rotating ship model at a time, swaps between the main, store
/// and settings panels, and spends or grants credits through GameManager.TotalCredits.
/// </summary>
public class MenuSceneController : MonoBehaviour
{
    #region TOP LEVEL VARIABLE
    //DISPLAY OBJECT
    public Transform spaceShipPositionHolder;

    public SpaceshipController[] spaceShipList;

    //STORE CONTENT

    public EasyTween MainContent;
    public EasyTween StoreContent;
    public EasyTween SettingContent;

    //SPACESHIP INFO
    public int currentShipIndex;

    public Text shipNameText;
    public Text shipPriceText;
    public Text playerMoneyText;
    public Text abilityText;

    //INFO BAR
    public Image sensitivityBar;
    public Image handlingBar;
    public Image energyBar;

    //BUTTON
    public GameObject playButton;
    public GameObject buyButton;

    public StoreItemController storeItemController;

    //ANIMATION CONTROLLER
    private bool isAnimation;
    private EasyTween currentContent;
    [HideInInspector]
    public SpaceshipController currentSpaceship;
    private static MenuSceneController _instance;
    #endregion

    #region CONSTRUCTOR
    /// <summary>
    /// Searches the scene when accessed before Awake has run, and Awake then assigns the instance
    /// directly. Returns null if no controller exists in the loaded scene.
    /// </summary>
    public static MenuSceneController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
            }
            return _instance;
        }
    }
    #endregion

    #region UNITY EVENT

    void OnGUI()
    {
    }

    void Awake()
    {
        // Applies the saved sound preference to all Master Audio output before anything in the
        // menu plays.
        if (GameSetting.SoundSetting)
        {
            MasterAudio.UnmuteEverything();
        }
        else
        {
            MasterAudio.MuteEverything();
        }

        // Set the active instance of MenuSceneController to this component
        _instance = this;

        //Set animation to false
        isAnimation = false;

        //Set current contet to main menu
        currentContent = MainContent;

        //Assign info before spaceship data been init
        playerMoneyText.text = "$" + GameManager.TotalCredits.ToString();

        //Set up current spaceship
        SetCurrentSpaceship(currentShipIndex);
    }
    /// <summary>
    /// Store data is built in Start rather than Awake because InitStoreItemData reads
    /// Instance.currentSpaceship, and Awake sets that through SetCurrentSpaceship.
    /// </summary>
    void Start()
    {
        //Init store item data - start from 0 (speed)
        storeItemController.InitStoreItemData();

        //Tracking Google Analytic API
        GoogleAnalyticsV4.instance.LogScreen(SceneManager.GetActiveScene().name);

        AdsNetworkManager.Instance.ShowBannerAd();
    }
    /// <summary>
    /// The rotation is per frame, not per second: 0.5 degrees a frame is 30 degrees a second at 60
    /// fps, and faster at higher frame rates.
    /// </summary>
    void Update()
    {
        //Rotate the spaceship on each frame
        spaceShipPositionHolder.Rotate(0, .5f, 0f);
    }
    #endregion

    #region PRIVATE METHOD

    //SET UP CURRENT SPACESHIP
    void SetCurrentSpaceship(int index)
    {
        //Loop through spaceship holder and delete all spaceship model
        foreach (Transform spaceShip in spaceShipPositionHolder)
        {
            // Destroy is deferred to the end of the frame, so the old model is still under the
            // holder when the new one is parented. Only one model remains afterwards.
            Destroy(spaceShip.gameObject);
        }
        //Instantiate spaceship model based on current spaceship index
        currentSpaceship = Instantiate(spaceShipList[index].gameObject).GetComponent<SpaceshipController>();

        //Assign spaceship holder as it parent
        currentSpaceship.transform.parent = spaceShipPositionHolder;

        //Set local position
        currentSpaceship.transform.localPosition = Vector3.zero;

        SetSpaceshipInfo();
    }

    //SET SPACESHIP INFORMATION
    void SetSpaceshipInfo()
    {
        //Set up ship name text from target
        shipNameText.text = currentSpaceship.shipName;

        // Unity clamps fillAmount to 0..1, so the stats are read as fractions. A handling of 0.7
        // fills 70% of the bar.
        sensitivityBar.fillAmount = currentSpaceship.sensitivity;
        handlingBar.fillAmount = currentSpaceship.handling;
        energyBar.fillAmount = currentSpaceship.energy;

        abilityText.text = currentSpaceship.GetBonusLabel();

        //Check if ship exist to set price to purchased
        RestartBuyPlayButton();
        // The ship on display always becomes the selected ship. The play button is shown only when
        // that ship is purchased.
        GameSetting.selectedShipID = currentSpaceship.id;
    }
    #endregion

    #region PUBLIC METHOD

    //BUTTON VIEW CONTROLLER
    public void SettingButtonOnClick()
    {
        // Clicks are ignored while isAnimation is set, so one panel transition cannot start during
        // another.
        if (isAnimation) return;

        //Disable main content
        MainContent.ChangeSetState(false);

        //Enable setting content
        SettingContent.ChangeSetState(true);

        //Assign animation and close
        MainContent.OpenCloseObjectAnimation();
        SettingContent.OpenCloseObjectAnimation();

        currentContent = SettingContent;
    }
    public void StoreButtonOnClick()
    {
        if (isAnimation) return;

        //Disable main content
        MainContent.ChangeSetState(false);

        //Enable store content
        StoreContent.ChangeSetState(true);
        //Assign animation and close
        MainContent.OpenCloseObjectAnimation();
        StoreContent.OpenCloseObjectAnimation();

        currentContent = StoreContent;
    }

    /// <summary>
    /// The index wraps: with 7 ships, left from 0 goes to 6. The arrows do not check isAnimation.
    /// </summary>
    public void LeftArrowOnClick()
    {
        //Shift current index to left
        currentShipIndex--;

        //If current index exceed, then 
        if (currentShipIndex < 0) currentShipIndex = spaceShipList.Length - 1;
        //Set up new ship
        SetCurrentSpaceship(currentShipIndex);

        //Init store item data - start from 0 (speed)
        storeItemController.InitStoreItemData();
    }
    /// <summary>
    /// With 7 ships, right from 6 wraps to 0.
    /// </summary>
    public void RightArrowOnClick()
    {
        //Shift current index to right
        currentShipIndex++;

        //If current index exceed, then 
        if (currentShipIndex > spaceShipList.Length - 1) currentShipIndex = 0;

        //Set up new ship
        SetCurrentSpaceship(currentShipIndex);

        //Init store item data - start from 0 (speed)
        storeItemController.InitStoreItemData();
    }
    /// <summary>
    /// Closes whichever panel the opening handler stored in currentContent, then resets it to the
    /// main panel.
    /// </summary>
    public void BackButtonOnClick()
    {
        if (isAnimation) return;

        //Disable store content
        currentContent.ChangeSetState(false);

        //Enable main content
        MainContent.ChangeSetState(true);

        //Assgin animation
        MainContent.OpenCloseObjectAnimation();
        currentContent.OpenCloseObjectAnimation();

        currentContent = MainContent;
    }
    public void UpgradeButtonOnClick()
    {
        // Level 5 is the energy cap. At the cap nothing is charged and no sound plays.
        if (currentSpaceship.regenEnergyLevel == 5) return;

        // storeItemController.price comes from SetPrice for the store's current level. At level 2,
        // for example, an upgrade costs 2500.
        if (GameManager.TotalCredits >= storeItemController.price)
        {
            //Upgrade 
            currentSpaceship.SaveEnergyLevel(currentSpaceship.regenEnergyLevel + 1);

            //Minus current credit amount
            GameManager.TotalCredits -= storeItemController.price;

            //Repain the current credit amount
            playerMoneyText.text = "$" + GameManager.TotalCredits.ToString();

            //Init store item data - start from 0 (speed)
            storeItemController.InitStoreItemData();

            MasterAudio.PlaySound("Powerup1");

            // Checked after the save, so the achievement is sent by the upgrade that reaches level
            // 5.
            if (currentSpaceship.regenEnergyLevel == 5)
            {
                //Unlock achievement
                GameServiceController.Instance.UnlockAchievement("fully_upgrade", 100f);
            }

        }
        else
        {
            MasterAudio.PlaySound("ButtonInvalid");
        }
    }
    public void BuyButtonOnClick()
    {
        // IsPurchased is set before the store and buttons are rebuilt, because InitStoreItemData
        // and RestartBuyPlayButton both read it to switch from buy to play.
        if (GameManager.TotalCredits >= currentSpaceship.price)
        {
            //Remove amount of money from player
            GameManager.TotalCredits -= currentSpaceship.price;

            //Set new credit data
            playerMoneyText.text = "$" + GameManager.TotalCredits.ToString();

            //Set is purchase to true
            currentSpaceship.IsPurchased = true;

            //Inform new data via innit ship data
            currentSpaceship.InitShipData();

            //Re-init store content
            storeItemController.InitStoreItemData();

            //Restart buy/play button
            RestartBuyPlayButton();

            MasterAudio.PlaySound("Powerup1");

            //Unlock achievement
            GameServiceController.Instance.UnlockAchievement("buy_new_spaceship", 100f);

            // Checked right after the purchase is saved, so the last ship bought unlocks both
            // achievements.
            if (CheckUnlockAllSpaceships())
            {
                //Unlock achievement
                GameServiceController.Instance.UnlockAchievement("buy_all_spaceships", 100f);
            }
        }
        else
        {
            MasterAudio.PlaySound("ButtonInvalid");
        }
    }
    public void PlayButtonOnClick()
    {
        // The scene name must match a scene included in the build.
        SceneManager.LoadScene("GamePlay");
    }
    public void RewardButtonOnClick()
    {
        // No credits are granted here. They arrive through RewardedPlayer when the ad reports a
        // completed view.
        AdsNetworkManager.Instance.ShowRewardedInterstitialAd();
    }

    void RestartBuyPlayButton()
    {
        //If spaceship has purchase, swicth back to play button
        if (currentSpaceship.IsPurchased)
        {
            shipPriceText.text = "Purchased";

            playButton.SetActive(true);
            buyButton.SetActive(false);
        }
        //Else switch to buy button
        else
        {
            shipPriceText.text = "Price: " + currentSpaceship.price;

            playButton.SetActive(false);
            buyButton.SetActive(true);
        }
    }
    /// <summary>
    /// Reads the saved purchase flags for ids 0 to 6, and a missing key counts as not purchased.
    /// Returns true only when all seven are set.
    /// </summary>
    bool CheckUnlockAllSpaceships()
    {
        for (int i = 0; i < 7; i++)
        {
            if (!PlayerPrefsX.GetBool("IsPurchased" + i, false))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Called from the rewarded-ad listener. Each completed video grants a fixed 500 credits.
    /// </summary>
    public void RewardedPlayer()
    {
        GameManager.TotalCredits += 500;
        MasterAudio.PlaySound("Powerup1");
        playerMoneyText.text = "$" + GameManager.TotalCredits.ToString();
    }

    #endregion

    #region FOR ANIMATION HERE

    /// <summary>
    /// Both handlers flip the same flag, so the open and close events must come in pairs for
    /// isAnimation to end up false.
    /// </summary>
    public void OnOpenAnimation() { isAnimation = !isAnimation; }
    public void OnCloseAnimation() { isAnimation = !isAnimation; }

    #endregion
}
