using System;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent ad manager. It starts Heyzap once, enforces an interstitial cooldown, and reports
/// clicks and completed rewarded videos to Google Analytics.
/// </summary>
public class AdsNetworkManager : MonoBehaviour
{
    #region PUBLIC VARIABLE
    //Heyzap CONSTANT
    public double timeShowInterstitialInMinute;
    #endregion

    #region PRIVATE VARIABLE

    //Heyzap PRIVATE VARIABLE
    private DateTime interstitialAdsDate;

    //SET UP CONSTRUCTOR
    private static AdsNetworkManager _instance;

    private ClickedAdTypes clickedAdTypes;
    #endregion

    #region CONSTRUCTOR
    /// <summary>
    /// Before Start runs, or in a scene without the manager, the search may return null.
    /// </summary>
    public static AdsNetworkManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AdsNetworkManager)) as AdsNetworkManager;
            }
            return _instance;
        }
    }
    #endregion

    #region UNITY METHOD
    /// <summary>
    /// The cooldown starts at launch, so the first interstitial waits a full
    /// timeShowInterstitialInMinute.
    /// </summary>
    void Start()
    {
        // Kept across scene loads so the menu and gameplay share this one manager. Once _instance
        // is set, Instance returns it without searching.
        DontDestroyOnLoad(gameObject);
        _instance = this;
        //====================INIT HEYZAP ADS=================================
        interstitialAdsDate = DateTime.Now;

        //Set default first time
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

        //Pre-fetch interstitial video
        HZVideoAd.Fetch();

        SetAdCallbacks();
        //====================================================================
    }
    void Update()
    {
        // Handling back button in Android for Heyzap error
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // The Android back key goes to Heyzap first, and the method returns early when the SDK
            // reports it handled the key.
            if (HeyzapAds.OnBackPressed())
            {
                return;
            }
        }

    }
    #endregion

    #region PRIVATE METHOD

    //SET UP CALLBACK WHEN ADS HAVE BEEN LOAD
    private void SetAdCallbacks()
    {
        //Interstitial ad display listener
        HZInterstitialAd.AdDisplayListener interstitialListener = delegate (string adState, string adTag)
        {
            // Heyzap reports ad states as strings. Only "click" is counted for interstitials.
            if (adState.Equals("click"))
            {
                CreateAnalyticsClickAdEvents(ClickedAdTypes.Interstitial);
            }
        };

        //Rewarded ad display listener
        HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate (string adState, string adTag)
        {
            //Play video succesfully --> Rewarded
            if (adState.Equals("incentivized_result_complete"))
            {
                //User has fully watched the video. Give the rewards to player
                MenuSceneController.Instance.RewardedPlayer();
                // The reward calls MenuSceneController.Instance, so a completed video grants
                // credits only while the menu scene is loaded.
                CreateAnalyticsPlayVideoEvent();
            }
        };

        HZBannerAd.AdDisplayListener bannerListener = delegate (string adState, string adTag)
        {
            // On "loaded" the banner is shown at the bottom, so a banner that finishes loading
            // after ShowBannerAd was called still appears.
            if (adState == "loaded")
            {
                ShowBannerAd();
            }

            if (adState == "click")
            {
                CreateAnalyticsClickAdEvents(ClickedAdTypes.Banner);
            }
        };

        //Set the "Rewarded" ad display listener
        HZIncentivizedAd.SetDisplayListener(incentivizedListener);

        //Set the "Interstitial" ad display listener
        HZInterstitialAd.SetDisplayListener(interstitialListener);

        //Set the "Banner" ad display listener
        HZBannerAd.SetDisplayListener(bannerListener);

    }

    #endregion

    #region PUBLIC METHOD

    //BANNER AD CONTROLLER
    public void ShowBannerAd()
    {
        HZBannerAd.ShowWithOptions(new HZBannerShowOptions { Position = HZBannerShowOptions.POSITION_BOTTOM });
    }
    public void HideBannerAd()
    {
        HZBannerAd.Hide();
    }
    public void DestroyBannerAd()
    {
        HZBannerAd.Destroy();
    }
    //------------------------------------------------------
    //===================INTERSTITIAL ADS===================
    public void ShowInterstitialAd()
    {
        // The cooldown resets only when an ad was shown. If neither ad is ready, both are fetched
        // and the next call can try again without waiting.
        if (!CanShowInterstitialAd())
        {
            return;
        }
        if (HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();

            interstitialAdsDate = DateTime.Now;
        }
        else if (HZVideoAd.IsAvailable())
        {
            //In the event that the "Insterstital" Ad is not available, show the "Video" type
            HZVideoAd.Show();

            interstitialAdsDate = DateTime.Now;
        }
        else
        {
            //Fetch Interstitial Ads and Video Ads
            HZInterstitialAd.Fetch();
            HZVideoAd.Fetch();
        }
    }
    /// <summary>
    /// Returns true only when a rewarded ad was shown. Otherwise it starts a fetch so a later click
    /// can succeed.
    /// </summary>
    public bool ShowRewardedInterstitialAd()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            return true;
        }
        else
        {
            HZIncentivizedAd.Fetch();
            return false;
        }
    }
    //------------------------------------------------------
    #endregion

    #region ANALYTICS REPORT FOR HEYZAP ADS
    private bool CanShowInterstitialAd()
    {
        // With timeShowInterstitialInMinute = 3, an interstitial shown 2.5 minutes ago blocks the
        // next one, and one shown 3.1 minutes ago allows it.
        double totalTimePassed = DateTime.Now.Subtract(interstitialAdsDate).TotalMinutes;

        Debug.Log(totalTimePassed);

        //if it reach the specific time then return true
        if (totalTimePassed > timeShowInterstitialInMinute)
        {
            return true;
        }
        return false;
    }

    public enum ClickedAdTypes
    {
        Banner, Interstitial, RewardedVideo
    }
    /// <summary>
    /// Logs a fixed value of 100 per completed video, not the 500 credits granted.
    /// </summary>
    private void CreateAnalyticsPlayVideoEvent()
    {
        //Create custom Google hit builder event
        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().
            SetEventCategory("Rewarded Ads").
            SetEventAction("play").
            SetEventLabel("Rewarded cash").
            SetEventValue(100));
    }

    /// <summary>
    /// The category and label come from the enum name: Banner gives category "Banner" and label
    /// "Banner Clicked".
    /// </summary>
    private void CreateAnalyticsClickAdEvents(ClickedAdTypes adType)
    {
        //Create Google hit builder event for ad clicks
        GoogleAnalyticsV4.instance.LogEvent(new EventHitBuilder().
            SetEventCategory(adType.ToString()).
            SetEventAction("clicks").
            SetEventLabel(adType.ToString() + " Clicked").
            SetEventValue(100));
    }
    #endregion
}
