/*
 * Drives Chartboost interstitial and more-apps ads through the Android plugin. Start subscribes
 * the instance handlers to the plugin's events and initialises it with the Android app id and
 * signature. The static methods reach the component through the instance set in Awake. An
 * interstitial cycle runs Reload, then a delayed cache request, with loaded raised by the cache
 * event or after a five-second wait. When an ad finishes, the user gets an item reward and the
 * next reload is scheduled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Prime31;

public class Chartboost : MonoBehaviour
{
    /// <summary>
    /// Cleared by Reload; raised by didCacheInterstitialEvent or five seconds after the cache
    /// request, whichever comes first.
    /// </summary>
    public static bool loaded = false;
    /// <summary>
    /// Raised only by the more-apps cache event; nothing in this class clears it.
    /// </summary>
    public static bool loadedMore = false;

    static string defaultLocation = "Default";

    public RewardItem watchReward;
    public RewardItem clickReward;

    public string androidAppId;
    public string androidAppSignature;

    public string iphoneAppId;
    public string iphoneAppSignature;

    /// <summary>
    /// Set in Awake; Reload dereferences it, so it must not be called before this component has
    /// awoken.
    /// </summary>
    public static Chartboost instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        Console.Log("Chartboost - init");
        
        ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
        ChartboostAndroidManager.didFinishInterstitialEvent += didFinishInterstitialEvent;
        ChartboostAndroidManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
        ChartboostAndroidManager.didFailToCacheMoreAppsEvent += didFailToLoadMoreAppsEvent;
        ChartboostAndroidManager.didFinishMoreAppsEvent += didFinishMoreAppsEvent;
        ChartboostAndroidManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;

        ChartboostAndroid.init(androidAppId, androidAppSignature, true);
    }
	
    public static void Reload(float delay = 0.01f) {
        Console.Log("Chartboost - prepare interstital");
        loaded = false;
        // Cancels a WaitFoAd still pending from an earlier Reload, so only the newest delay leads
        // to a cache request.
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance.WaitFoAd(delay));
    }

    private IEnumerator WaitFoAd(float delay) {
        yield return new WaitForSeconds(delay);
        Console.Log("Chartboost - wait for ad");
        ChartboostAndroid.cacheInterstitial(defaultLocation);
        
        // loaded becomes true after this wait even when no cache event came; the failure handler
        // doesn't clear it.
        yield return new WaitForSeconds(5f);
        loaded = true;
    }
    

    public static void Display() {
        Console.Log("Chartboost - dsplay");
        ChartboostAndroid.showInterstitial(defaultLocation);

        FlurryEvents.adShow();
    }

    void didCacheInterstitialEvent(string location) {
        Console.Log("Chartboost - didCacheInterstitialEvent: " + location);
        loaded = true;
    }

    void didFailToLoadInterstitialEvent(string location, string error) {
        Console.Log("Chartboost - didFailToLoadInterstitialEvent: " + location + ", " + error);
    }

    void didFinishInterstitialEvent(string location, string reason) {
        Console.Log("Chartboost - didFinishInterstitialEvent: " + location + ", " + reason );
        
        // Let's reward a user by coins
        Console.Log("Chartboost - let's reward a user by coins");
        // Any reason other than "click" counts as a watched ad, so it gets the watch reward and a
        // longer 300-second gap before the next ad is cached.
        if (reason == "click") {
            Console.Log("Chartboost - ad is clicked!");
            GameDrop.DropItem(null, Items.GetItemType(clickReward.name), clickReward.count);
            Chartboost.Reload(180f);
        } else {
            GameDrop.DropItem(null, Items.GetItemType(watchReward.name), watchReward.count);
            Chartboost.Reload(300f);
        }
    }

    public static void LoadMore() {
        Console.Log("Chartboost - load more");
        // Only requests caching when nothing is cached yet for this location.
        if (!ChartboostAndroid.hasCachedMoreApps("None")) ChartboostAndroid.cacheMoreApps("None");
    }

    public static void DisplayMore() {
        Console.Log("Chartboost - display more");
        ChartboostAndroid.showMoreApps("None");
    }

    void didCacheMoreAppsEvent(string location) {
        Console.Log("Chartboost - didCacheMoreAppsEvent: " + location);
        loadedMore = true;
    }

    void didFailToLoadMoreAppsEvent(string location, string error) {
        Console.Log("Chartboost - didFailToLoadMoreAppsEvent: " + location + ", " + error);
    }

    void didFinishMoreAppsEvent(string location, string reason) {
        Console.Log("Chartboost - didFinishMoreAppsEvent: " + location + ", " + reason);
    }

}
