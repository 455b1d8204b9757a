// Stand-in for the ad SDK (GoogleMobileAds.Api): no ad network is reached. An interstitial loads
// blank at once, and showing it only logs that it was shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public static class MobileAds
	{
		public static void Initialize(string appId) => Console.Error.WriteLine("ads: started for " + appId);
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

		public void LoadAd(AdRequest request) => loaded = true;

		public bool IsLoaded() => loaded;

		public void Show()
		{
			Console.Error.WriteLine("ads: interstitial " + adUnitId + " shown");
			loaded = false;
		}
	}
}
