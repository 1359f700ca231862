/*
 * Stand-in for the Facebook Audience Network interstitial ad, as on a device without that ad
 * network: nothing ever loads. LoadAd logs the placement and reports the failure through
 * InterstitialAdDidFailWithError; Show shows nothing.
 */
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd : IDisposable
	{
		private readonly string placementId;

		public Action InterstitialAdDidLoad { get; set; }
		public Action<string> InterstitialAdDidFailWithError { get; set; }
		public Action InterstitialAdWillLogImpression { get; set; }
		public Action InterstitialAdDidClick { get; set; }
		public Action interstitialAdDidClose { get; set; }
		public Action interstitialAdActivityDestroyed { get; set; }

		public InterstitialAd(string placementId)
		{
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
			Debug.Log("AudienceNetwork InterstitialAd Register " + placementId);
		}

		public void LoadAd()
		{
			Debug.Log("AudienceNetwork InterstitialAd LoadAd " + placementId + ": no ad network on this device");
			if (InterstitialAdDidFailWithError != null)
			{
				InterstitialAdDidFailWithError("No fill");
			}
		}

		public bool Show()
		{
			Debug.Log("AudienceNetwork InterstitialAd Show " + placementId + ": no ad loaded");
			return false;
		}

		public void Dispose()
		{
			Debug.Log("AudienceNetwork InterstitialAd Dispose " + placementId);
		}
	}
}
