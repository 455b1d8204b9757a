using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The ads: StartAd starts the SDK once and loads the first interstitial; ShowInter shows a loaded
/// one and loads the next.
/// </summary>
public class AdmobScript : MonoBehaviour
{
	const string appId = "ragdoll-app";
	const string interId = "ragdoll-interstitial";

	public static bool adStarted;
	public static InterstitialAd inter;

	public static void StartAd()
	{
		MobileAds.Initialize (appId);
		RequestInter ();
		adStarted = true;
	}

	static void RequestInter()
	{
		inter = new InterstitialAd (interId);
		inter.LoadAd (new AdRequest ());
	}

	public static void ShowInter(InterstitialAd ad)
	{
		if (ad != null && ad.IsLoaded ()) {
			ad.Show ();
			RequestInter ();
		}
	}
}
