// Stand-in for the AdColony SDK (namespace AdColony): configuring, requesting and showing succeed at once; a shown ad closes and grants its reward.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
	public static class Ads
	{
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<string> OnRequestInterstitialFailedWithZone;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<string, bool, string, int> OnRewardGranted;
		public static event Action<List<Zone>> OnConfigurationCompleted;

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			OnConfigurationCompleted?.Invoke(zoneIds.Select(id => new Zone()).ToList());
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
		}

		/// <summary>Plays the ad to its end: it closes, then the reward is granted.</summary>
		public static void ShowAd(InterstitialAd ad)
		{
			Debug.Log("AdColony: ad shown");
			OnClosed?.Invoke(ad);
			OnRewardGranted?.Invoke(ad.ZoneId, true, "reward", 1);
		}
	}

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public class Zone
	{
	}

	public class AdOptions
	{
		public bool ShowPrePopup;
		public bool ShowPostPopup;
	}

	public enum AdOrientationType
	{
		AdColonyOrientationPortrait,
		AdColonyOrientationLandscape,
		AdColonyOrientationAll
	}

	public class AppOptions
	{
		public AdOrientationType AdOrientation;
	}
}
