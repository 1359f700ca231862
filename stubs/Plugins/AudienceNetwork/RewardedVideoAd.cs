/*
 * Stand-in for the Facebook Audience Network rewarded video ad, as on a device without that ad
 * network: nothing ever loads. LoadAd logs the placement and reports the failure through
 * RewardedVideoAdDidFailWithError; Show shows nothing and rewards nothing.
 */
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public class RewardedVideoAd : IDisposable
	{
		private readonly string placementId;

		public Action RewardedVideoAdDidLoad { get; set; }
		public Action<string> RewardedVideoAdDidFailWithError { get; set; }
		public Action RewardedVideoAdWillLogImpression { get; set; }
		public Action RewardedVideoAdDidClick { get; set; }
		public Action RewardedVideoAdDidSucceed { get; set; }
		public Action RewardedVideoAdDidFail { get; set; }
		public Action RewardedVideoAdDidClose { get; set; }
		public Action rewardedVideoAdActivityDestroyed { get; set; }

		public RewardedVideoAd(string placementId)
		{
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
			Debug.Log("AudienceNetwork RewardedVideoAd Register " + placementId);
		}

		public void LoadAd()
		{
			Debug.Log("AudienceNetwork RewardedVideoAd LoadAd " + placementId + ": no ad network on this device");
			if (RewardedVideoAdDidFailWithError != null)
			{
				RewardedVideoAdDidFailWithError("No fill");
			}
		}

		public bool Show()
		{
			Debug.Log("AudienceNetwork RewardedVideoAd Show " + placementId + ": no ad loaded");
			return false;
		}

		public void Dispose()
		{
			Debug.Log("AudienceNetwork RewardedVideoAd Dispose " + placementId);
		}
	}
}
