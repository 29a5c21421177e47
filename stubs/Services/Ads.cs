/*
 * Stand-in for the ad services (UnityEngine.Advertisements and GoogleMobileAds.Api). There is no
 * ad network here: the video service initializes but never has an ad ready, and a banner never
 * loads an ad, so its OnAdLoaded event is never raised.
 */
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool _initialized;

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get { return _initialized; } }

		public static void Initialize(string gameId, bool testMode)
		{
			_initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded { add { } remove { } }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request) { }
		public void Show() { }
		public void Hide() { }
		public void Destroy() { }
	}
}
