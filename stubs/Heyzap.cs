// Stand-in for the Heyzap ads SDK, with no network: Fetch makes that kind of ad ready, Show of a
// ready ad reports "show" to its listener (a rewarded video also "incentivized_result_complete"), and
// a full-screen ad stays on screen until OnBackPressed closes it. Each state is printed with Debug.Log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Heyzap
{
    public class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        // What the SDK holds: the kinds of ad fetched, the full-screen ad on screen, the banner's state
        internal static readonly HashSet<Type> ready = new HashSet<Type>();
        internal static Action<string> fullScreenAd;
        internal static bool bannerLoaded, bannerShowing;

        public static void Start(string publisherId, int options)
        {
            ready.Clear();
            fullScreenAd = null;
            bannerLoaded = bannerShowing = false;
            Debug.Log("Heyzap started for " + publisherId);
        }

        // The Android back key: closes the full-screen ad on screen, if any
        public static bool OnBackPressed()
        {
            Action<string> report = fullScreenAd;
            fullScreenAd = null;
            report?.Invoke("hide");
            return report != null;
        }

        // The person taps the ad on screen: the full-screen one, else the banner
        public static void TapAdOnScreen()
        {
            if (fullScreenAd != null)
            {
                fullScreenAd("click");
            }
            else if (bannerShowing)
            {
                HZBannerAd.Report("click");
            }
        }
    }

    public class HZAd<T>
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        internal static void Report(string adState)
        {
            Debug.Log(typeof(T).Name + ": " + adState);
            listener?.Invoke(adState, "default");
        }
    }

    public class HZFullScreenAd<T> : HZAd<T>
    {
        public static void Fetch()
        {
            HeyzapAds.ready.Add(typeof(T));
            Debug.Log(typeof(T).Name + ": fetched");
        }

        public static bool IsAvailable()
        {
            return HeyzapAds.ready.Contains(typeof(T));
        }

        public static void Show()
        {
            if (!HeyzapAds.ready.Remove(typeof(T))) return;
            HeyzapAds.fullScreenAd = Report;
            Report("show");
            // A rewarded video is taken as watched to its end
            if (typeof(T) == typeof(HZIncentivizedAd)) Report("incentivized_result_complete");
        }
    }

    public class HZInterstitialAd : HZFullScreenAd<HZInterstitialAd> { }

    public class HZVideoAd : HZFullScreenAd<HZVideoAd> { }

    public class HZIncentivizedAd : HZFullScreenAd<HZIncentivizedAd> { }

    public class HZBannerAd : HZAd<HZBannerAd>
    {
        // Reports "loaded" once, the first time the banner is shown
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            HeyzapAds.bannerShowing = true;
            Debug.Log("Banner shown at the " + options.Position);
            if (HeyzapAds.bannerLoaded) return;
            HeyzapAds.bannerLoaded = true;
            Report("loaded");
        }

        public static void Hide()
        {
            HeyzapAds.bannerShowing = false;
            Debug.Log("Banner hidden");
        }

        public static void Destroy()
        {
            HeyzapAds.bannerShowing = HeyzapAds.bannerLoaded = false;
            Debug.Log("Banner destroyed");
        }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position;
    }
}
