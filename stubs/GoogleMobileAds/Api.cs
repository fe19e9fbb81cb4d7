/*
 * Stand-in for the ad service's GoogleMobileAds.Api (not its code), the parts that
 * src/GoogleMobileAds does not hold. No ad server is here: an InterstitialAd loads on request and,
 * once shown, closes by itself on a later frame.
 */
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Debug.Log("Interstitial shown");
			Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}
}
