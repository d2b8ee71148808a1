/*
 * xUnit tests load the menu scene through Program.LoadMenuScene, call the menu's click handlers
 * and the ad manager directly, and check the UI texts and bars, the saved PlayerPrefs, and the
 * console log, where the Debug.Log messages from the stubs land. Each test starts with empty prefs
 * and a fresh log. Frame imitates the frame that Main runs after each command. Some tests load the
 * scene twice to show that purchases and levels survive through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one at a time
public class MenuSceneTests
{
    private readonly StringWriter log = new StringWriter();
    private List<GameObject> scene;

    /// <summary>
    /// xUnit makes a new instance for each test, so this wipes the saved prefs and redirects the
    /// console before every test.
    /// </summary>
    public MenuSceneTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    private MenuSceneController Load()
    {
        scene = Program.LoadMenuScene();
        return MenuSceneController.Instance;
    }

    /// <summary>
    /// Same frame as in Program.Main: one Update to each scene object, then released keys are
    /// cleared.
    /// </summary>
    private void Frame()
    {
        scene.ForEach(o => o.SendMessage("Update"));
        Input.keysUp.Clear();
    }

    private static string OpenPanels(MenuSceneController menu)
    {
        return string.Join(",", new[] { menu.MainContent, menu.StoreContent, menu.SettingContent }
            .Where(p => p.gameObject.activeSelf).Select(p => p.gameObject.name));
    }

    [Fact]
    public void OpeningTheMenuShowsTheFirstShipLogsTheScreenAndShowsTheBanner()
    {
        // The selected ship is static and outlives earlier tests; starting from -1, the menu is
        // expected to show Sparrow and store 0.
        GameSetting.selectedShipID = -1;
        MenuSceneController menu = Load();

        // Prefs were wiped, so credits are 0. The ship price has no dollar sign, unlike the
        // upgrade price.
        Assert.Equal("$0", menu.playerMoneyText.text);
        Assert.Equal("Sparrow", menu.shipNameText.text);
        Assert.Equal("Price: 250", menu.shipPriceText.text);
        Assert.Equal(new[] { 0.4f, 0.5f, 0.3f }, new[] { menu.sensitivityBar.fillAmount, menu.handlingBar.fillAmount, menu.energyBar.fillAmount });
        Assert.Equal(menu.spaceShipList[0].bonusLabel, menu.abilityText.text);
        Assert.True(menu.buyButton.activeSelf);
        Assert.False(menu.playButton.activeSelf);
        Assert.Equal(0, GameSetting.selectedShipID);
        Assert.Contains("Analytics screen: MenuScene", log.ToString());
        Assert.Contains("Banner shown at the bottom", log.ToString());
    }

    [Fact]
    public void SavedSoundSettingMutesOrUnmutesMasterAudio()
    {
        // Sound is saved as off; with 0 credits the purchase fails and the invalid sound is logged
        // as muted. After the wipe, the default is on, and EndsWith checks that the unmuted line
        // is the last one.
        PlayerPrefsX.SetBool("SoundSetting", false);
        Load().BuyButtonOnClick();
        Assert.Contains("Sound ButtonInvalid (muted)", log.ToString());

        PlayerPrefs.DeleteAll();
        Load().BuyButtonOnClick();
        Assert.EndsWith("Sound ButtonInvalid" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void ArrowsWrapAtBothEndsKeepOneModelAndTheStoreRowFollows()
    {
        // Nova is marked as bought at energy level 3 before moving, so the store row is expected
        // to show level 3 and the fourth price, $5000, from 500, 1500, 2500, 5000, 10000.
        MenuSceneController menu = Load();
        menu.spaceShipList[6].IsPurchased = true;
        menu.spaceShipList[6].SaveEnergyLevel(3);

        // Left from ship 0 wraps to 6, and right from 6 wraps back to 0, where unowned Sparrow
        // hides the upgrade button.
        menu.LeftArrowOnClick();
        Assert.Equal(6, menu.currentShipIndex);
        Assert.Equal("Nova", menu.shipNameText.text);
        Assert.Same(menu.currentSpaceship.transform, Assert.Single(menu.spaceShipPositionHolder.Cast<Transform>()));
        Assert.Equal(3, menu.storeItemController.levelBar.level);
        Assert.Equal("Price: $5000", menu.storeItemController.priceText.text);
        Assert.True(menu.storeItemController.upgradeButton.gameObject.activeSelf);

        menu.RightArrowOnClick();
        Assert.Equal(0, menu.currentShipIndex);
        Assert.Equal("Sparrow", menu.shipNameText.text);
        Assert.Equal(0, menu.storeItemController.levelBar.level);
        Assert.False(menu.storeItemController.upgradeButton.gameObject.activeSelf);
    }

    [Fact]
    public void UpdateTurnsTheShipHolder()
    {
        MenuSceneController menu = Load();
        // Two frames are expected to leave the holder at 1 degree.
        Frame();
        Frame();
        Assert.Equal(1f, menu.spaceShipPositionHolder.eulerAngles.y);
    }

    [Fact]
    public void PanelButtonsOpenAndCloseTheirPanelsAndWaitForTheAnimation()
    {
        MenuSceneController menu = Load();
        menu.StoreButtonOnClick();
        Assert.Equal("StoreContent", OpenPanels(menu));
        menu.BackButtonOnClick();
        Assert.Equal("MainContent", OpenPanels(menu));
        menu.SettingButtonOnClick();
        Assert.Equal("SettingContent", OpenPanels(menu));

        // After OnOpenAnimation, Back is ignored until OnCloseAnimation; the first two Back
        // presses work because no animation call came before them.
        menu.OnOpenAnimation();
        menu.BackButtonOnClick();
        Assert.Equal("SettingContent", OpenPanels(menu));
        menu.OnCloseAnimation();
        menu.BackButtonOnClick();
        Assert.Equal("MainContent", OpenPanels(menu));
    }

    [Fact]
    public void BuyingTakesTheCreditsAndKeepsThePurchaseUnlessTooFew()
    {
        // 1000 credits; right goes to Falcon at 500, leaving 500. After a reload Falcon still
        // reads Purchased, but Hornet at 1000 is too dear and the credits stay at 500.
        GameManager.TotalCredits = 1000;
        MenuSceneController menu = Load();
        menu.RightArrowOnClick();
        menu.BuyButtonOnClick();

        Assert.Equal(500, GameManager.TotalCredits);
        Assert.Equal("$500", menu.playerMoneyText.text);
        Assert.Equal("Purchased", menu.shipPriceText.text);
        Assert.True(menu.playButton.activeSelf);
        Assert.False(menu.buyButton.activeSelf);
        Assert.Contains("Achievement buy_new_spaceship", log.ToString());
        Assert.DoesNotContain("buy_all_spaceships", log.ToString());

        menu = Load();
        menu.RightArrowOnClick();
        Assert.Equal("Purchased", menu.shipPriceText.text);
        menu.RightArrowOnClick();
        menu.BuyButtonOnClick();
        Assert.Equal(500, GameManager.TotalCredits);
        Assert.Equal("Price: 1000", menu.shipPriceText.text);
        Assert.EndsWith("Sound ButtonInvalid" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void BuyingTheSeventhShipUnlocksBuyAllSpaceships()
    {
        // Ids 0 to 5 are owned and 16000 credits buy Nova exactly, so all seven ships are owned.
        for (int i = 0; i < 6; i++) PlayerPrefsX.SetBool("IsPurchased" + i, true);
        GameManager.TotalCredits = 16000;
        MenuSceneController menu = Load();
        menu.LeftArrowOnClick();
        menu.BuyButtonOnClick();
        Assert.Contains("Achievement buy_all_spaceships", log.ToString());
    }

    [Fact]
    public void UpgradingChargesEachLevelUpToFive()
    {
        PlayerPrefsX.SetBool("IsPurchased0", true);
        // 19500 is exactly 500 + 1500 + 2500 + 5000 + 10000, so the five upgrades end at 0
        // credits.
        GameManager.TotalCredits = 19500;
        MenuSceneController menu = Load();
        StoreItemController store = menu.storeItemController;

        int[] prices = { 500, 1500, 2500, 5000, 10000 };
        for (int level = 0; level < 5; level++)
        {
            Assert.Equal("Price: $" + prices[level], store.priceText.text);
            int credits = GameManager.TotalCredits;
            menu.UpgradeButtonOnClick();
            Assert.Equal(credits - prices[level], GameManager.TotalCredits);
            Assert.Equal((level + 1) / 5f, store.levelBar.levelImage.fillAmount);
        }
        Assert.Contains("Achievement fully_upgrade", log.ToString());

        // After the reload the saved level is 5, so with 100000 credits the upgrade charges
        // nothing, and both the price and the label read Maximum.
        GameManager.TotalCredits = 100000;
        store = Load().storeItemController;
        MenuSceneController.Instance.UpgradeButtonOnClick();
        Assert.Equal(100000, GameManager.TotalCredits);
        Assert.Equal(5, store.levelBar.level);
        Assert.Equal("Maximum", store.priceText.text);
        Assert.Equal("Maximum", store.buyButton.text);
        Assert.False(store.upgradeButton.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeNeedsAPurchasedShipAndEnoughCredits()
    {
        // 250 credits buy Sparrow exactly, leaving 0 for the 500 upgrade, which then fails.
        GameManager.TotalCredits = 250;
        MenuSceneController menu = Load();
        Assert.False(menu.storeItemController.upgradeButton.gameObject.activeSelf);

        menu.BuyButtonOnClick();
        Assert.True(menu.storeItemController.upgradeButton.gameObject.activeSelf);
        menu.UpgradeButtonOnClick();
        Assert.Equal(0, menu.currentSpaceship.regenEnergyLevel);
        Assert.EndsWith("Sound ButtonInvalid" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void PlayLoadsGamePlayAndKeepsTheAdManager()
    {
        // Play leaves the ad manager's object active in GamePlay while the menu controller is
        // gone.
        MenuSceneController menu = Load();
        menu.PlayButtonOnClick();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.True(AdsNetworkManager.Instance.gameObject.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MenuSceneController)));
    }

    [Fact]
    public void RewardFetchesFirstThenACompletedVideoGrantsCredits()
    {
        MenuSceneController menu = Load();
        // The first press only fetches the video; the second shows it, and the stub completes it,
        // granting 500 credits.
        menu.RewardButtonOnClick();
        Assert.Equal(0, GameManager.TotalCredits);

        menu.RewardButtonOnClick();
        Assert.Equal(500, GameManager.TotalCredits);
        Assert.Equal("$500", menu.playerMoneyText.text);
        Assert.Contains("Analytics event: Rewarded Ads / play / Rewarded cash / 100", log.ToString());
    }

    [Fact]
    public void InterstitialWaitsForTheCooldownThenFallsBackToVideoThenFetches()
    {
        Load();
        AdsNetworkManager ads = AdsNetworkManager.Instance;
        // With the one-minute cooldown the fetched interstitial stays unshown. At -1 it is shown
        // and a video becomes ready; the next call shows that video; with neither ready, the call
        // after that fetches both.
        HZInterstitialAd.Fetch();
        ads.ShowInterstitialAd();
        Assert.True(HZInterstitialAd.IsAvailable());

        ads.timeShowInterstitialInMinute = -1;
        ads.ShowInterstitialAd();
        Assert.False(HZInterstitialAd.IsAvailable());
        Assert.True(HZVideoAd.IsAvailable());
        ads.ShowInterstitialAd();
        Assert.False(HZVideoAd.IsAvailable());
        ads.ShowInterstitialAd();
        Assert.True(HZInterstitialAd.IsAvailable() && HZVideoAd.IsAvailable());
    }

    [Fact]
    public void BannerShowsOnLoadHidesAndReportsClicksLikeTheInterstitial()
    {
        Load();
        AdsNetworkManager ads = AdsNetworkManager.Instance;
        // One load is expected to log the banner shown twice.
        Assert.Equal(2, log.ToString().Split("Banner shown at the bottom").Length - 1);

        ads.HideBannerAd();
        // A hidden banner takes no tap; once shown again, the tap is reported as a click.
        HeyzapAds.TapAdOnScreen();
        Assert.DoesNotContain("Banner Clicked", log.ToString());
        ads.ShowBannerAd();
        HeyzapAds.TapAdOnScreen();
        Assert.Contains("Analytics event: Banner / clicks / Banner Clicked / 100", log.ToString());
        ads.DestroyBannerAd();
        Assert.Contains("Banner destroyed", log.ToString());

        // The interstitial on screen takes the tap instead of the destroyed banner.
        HZInterstitialAd.Fetch();
        ads.timeShowInterstitialInMinute = -1;
        ads.ShowInterstitialAd();
        HeyzapAds.TapAdOnScreen();
        Assert.Contains("Analytics event: Interstitial / clicks / Interstitial Clicked / 100", log.ToString());
    }

    [Fact]
    public void BackKeyClosesTheAdOnScreen()
    {
        MenuSceneController menu = Load();
        // Fetch, then show, leaves the rewarded video on screen; a frame without Escape keeps it
        // there, and Escape in the next frame closes it with "hide".
        menu.RewardButtonOnClick();
        menu.RewardButtonOnClick();
        Frame();
        Assert.DoesNotContain("HZIncentivizedAd: hide", log.ToString());

        Input.keysUp.Add(KeyCode.Escape);
        Frame();
        Assert.Contains("HZIncentivizedAd: hide", log.ToString());
    }
}
