// Stand-in for Prime31's Chartboost Android plug-in (ChartboostAndroid, ChartboostAndroidManager): every ad is cached and watched to the end.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class ChartboostAndroid
	{
		static readonly HashSet<string> cachedMoreApps = new HashSet<string>();

		public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
		{
		}

		public static void cacheInterstitial(string location)
		{
			P31Answers.Post(() => ChartboostAndroidManager.didCacheInterstitial(location));
		}

		public static void showInterstitial(string location)
		{
			P31Answers.Post(() => ChartboostAndroidManager.didFinishInterstitial(location, "close"));
		}

		public static bool hasCachedMoreApps(string location)
		{
			return cachedMoreApps.Contains(location);
		}

		public static void cacheMoreApps(string location)
		{
			P31Answers.Post(() => { cachedMoreApps.Add(location); ChartboostAndroidManager.didCacheMoreApps(location); });
		}

		public static void showMoreApps(string location)
		{
			cachedMoreApps.Remove(location);
			P31Answers.Post(() => ChartboostAndroidManager.didFinishMoreApps(location, "close"));
		}
	}

	public static class ChartboostAndroidManager
	{
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string, string> didFailToCacheInterstitialEvent;
		public static event Action<string, string> didFinishInterstitialEvent;
		public static event Action<string> didCacheMoreAppsEvent;
		public static event Action<string, string> didFailToCacheMoreAppsEvent;
		public static event Action<string, string> didFinishMoreAppsEvent;

		public static void didCacheInterstitial(string location)
		{
			if (didCacheInterstitialEvent != null) didCacheInterstitialEvent(location);
		}

		public static void didFailToCacheInterstitial(string location, string error)
		{
			if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(location, error);
		}

		public static void didFinishInterstitial(string location, string reason)
		{
			if (didFinishInterstitialEvent != null) didFinishInterstitialEvent(location, reason);
		}

		public static void didCacheMoreApps(string location)
		{
			if (didCacheMoreAppsEvent != null) didCacheMoreAppsEvent(location);
		}

		public static void didFailToCacheMoreApps(string location, string error)
		{
			if (didFailToCacheMoreAppsEvent != null) didFailToCacheMoreAppsEvent(location, error);
		}

		public static void didFinishMoreApps(string location, string reason)
		{
			if (didFinishMoreAppsEvent != null) didFinishMoreAppsEvent(location, reason);
		}
	}
}
