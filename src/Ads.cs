/*
 * Plays rewarded Unity Ads videos and manages one shared top AdMob banner. SetupZones sets a
 * rotation of placements, and ShowNextVideo takes one placement per call, wrapping back to the
 * start. PassFree makes the next call skip its ad without advancing. Whenever no ad can play, the
 * callback gets Failed, so callers always hear back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

public static class Ads
{
    static int _zoneIndex = 0;
    static bool _passFree = false;
    static AdsZone[] _zones;
    public static GoogleMobileAds.Api.BannerView banner;


    static void Initialize()
    {
        if (!Advertisement.isInitialized && Advertisement.isSupported)
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
    }

    public static void SetupZones(params AdsZone[] zones)
    {
        _zones = zones;
        _zoneIndex = 0;
        _passFree = false;
    }

    public static void PassFree()
    {
        _passFree = true;
        Debug.Log("[-pass-]");
    }

    public static void ShowVideo(AdsZone zone, Action<ShowResult> callback)
    {
        if (!Advertisement.isInitialized)
            Initialize();

        // The enum name is the placement id, so zone names must match the placements. Buyers of ad
        // removal always get Failed.
        if (ShopData.current.product_noads == 0 && zone != AdsZone.none && Advertisement.isInitialized && Advertisement.IsReady(zone.ToString()))
        {
            Advertisement.Show(zone.ToString(), new ShowOptions { resultCallback = callback });
        } else
        {
            if (callback != null)
                callback(ShowResult.Failed);
        }
    }

    public static void ShowNextVideo(Action<ShowResult> callback)
    {
        // Throws if SetupZones was never called (null array) or got no zones.
        AdsZone zone = _zones[_zoneIndex];

        // Example: with zones [video, rewardedVideo] and index 1, a normal call shows rewardedVideo and wraps
        // the index to 0. After PassFree the index stays 1 and Failed is reported.
        if (_passFree)
        {
            zone = AdsZone.none;
        } else
        {
            _zoneIndex++;
        }

        _passFree = false;

        if (_zoneIndex >= _zones.Length)
            _zoneIndex = 0;

        if (zone != AdsZone.none)
        {
            ShowVideo(zone, callback);
        } else
        {
            if (callback != null)
                callback(ShowResult.Failed);
        }

        Debug.Log("[" + zone + "]");
    }

    public static void CreateBanner(bool show, EventHandler<EventArgs> onAdLoaded)
    {
        // Destroying first keeps one banner alive. The handler is attached before LoadAd so the
        // load event is caught.
        DestroyBanner();
        banner = new GoogleMobileAds.Api.BannerView("YOUR_ADMOB_BANNER_UNIT_ID", GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Top);
        banner.OnAdLoaded += onAdLoaded;
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        banner.LoadAd(request);
        if (show)
            ShowBanner();
    }

    public static void DestroyBanner()
    {
        if (banner == null)
            return;

        banner.Destroy();
        banner = null;
    }

    public static void ShowBanner()
    {
        if (banner == null)
            return;
        banner.Show();
    }

    public static void HideBanner()
    {
        if (banner == null)
            return;
        banner.Hide();
    }

    public static int GetSmartBannerHeight()
    {
        // The scale counts 160-dpi steps. For example, at 480 dpi the scale is 3, so a
        // 1920-pixel-high screen (above 1200, at most 2160) gets 150. Below 80 dpi, including
        // Unity's 0 for unknown, the scale is 0 and the result is 0.
        int screenScale = Mathf.RoundToInt(Screen.dpi / 160f);

        if (Screen.height <= 400 * screenScale)
        {
            // Phone in landscape
            return 32 * screenScale;

        } else if (Screen.height <= 720 * screenScale)
        {
            // Phone in portrait
            return 50 * screenScale;

        } else
        {
            // Tablet
            return 90 * screenScale;
        }
    }
}
