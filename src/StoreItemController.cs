/*
 * Fills one store entry's UI from its level bar and the spaceship currently selected in the menu
 * scene. InitStoreItemData has the level bar set up its level, has SetPrice pick a price for that
 * level, and then sets the buttons and texts from the ship's purchase state and level. The menu
 * scene calls it after ship changes, purchases and upgrades, and reads price back when charging
 * for an upgrade.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoreItemController : MonoBehaviour
{
    public enum StoreItemType { UPGRADE, IN_APP }
    //UI CONTROLLER
    public Text titleText;
    public Text descriptionText;
    public Text priceText;

    public Text buyButton;

    public Button upgradeButton;

    public UpgradeBarController levelBar;

    //FOR DATABASE
    public int id;
    public int price;
    public string description;
    public string title;
    public StoreItemType itemType;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Needs MenuSceneController.Instance.currentSpaceship set, and must call SetupLevel before
    /// SetPrice, because both SetPrice and the level-5 check read levelBar.level.
    /// </summary>
    public void InitStoreItemData()
    {
        titleText.text = title;

        //Set up level bar
        levelBar.SetupLevel();

        //Set up price and button
        SetPrice();

        // For an unbought ship only the upgrade button is hidden; the price text keeps the level's
        // price.
        if (!MenuSceneController.Instance.currentSpaceship.IsPurchased)
        {
            upgradeButton.gameObject.SetActive(false);
        }
        else
        {
            // Level 5 is the cap, and here it overwrites the price text.
            if (levelBar.level == 5)
            {
                buyButton.text = "Maximum";
                upgradeButton.gameObject.SetActive(false);
                priceText.text = "Maximum";
            }
            else
            {
                if (itemType == StoreItemType.UPGRADE)
                {
                    //Set up inside the store
                    upgradeButton.gameObject.SetActive(true);
                    buyButton.text = "Upgrade";

                    levelBar.gameObject.SetActive(true);
                }
                else
                {
                    upgradeButton.gameObject.SetActive(true);
                    buyButton.text = "Buy";

                    levelBar.gameObject.SetActive(false);
                }
            }

        }
    }
    void SetPrice()
    {
        // Levels outside 0–4 leave price at its previous value; for example, level 2 shows "Price:
        // $2500".
        switch (levelBar.level)
        {
            case 0:
                price = 500;
                break;
            case 1:
                price = 1500;
                break;
            case 2:
                price = 2500;
                break;
            case 3:
                price = 5000;
                break;
            case 4:
                price = 10000;
                break;
        }

        //Set up price text UI
        priceText.text = "Price: $" + price;
    }
}
