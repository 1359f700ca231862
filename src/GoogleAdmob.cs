/*
 * Holds callbacks for rewarded-video and interstitial ads and releases them from methods shaped as
 * (object, EventArgs) event handlers. ShowRewardBasedVideo resets the reward flag, stores a ready
 * callback and a result callback, then passes the ad type to RequestRewardBasedVideo.
 * HandleRewardBasedVideoLoaded clears the pending-load flag and calls the ready callback with 1.
 * HandleRewardBasedVideoClosed drops the ready callback and calls the result callback with 1 or 0,
 * depending on the reward flag. HandleAdClosing2 calls the interstitial callback with 1.
 */
using System;
using UnityEngine;

public class GoogleAdmob : MonoBehaviourSingleton<GoogleAdmob>
{
    bool bannerInit = false;

    Action<int> showAdsEnd = null;
    Action<int> readyAdsEnd = null;
    Action<int> finishInterstitial = null;

    /// <summary>
    /// While this is true, RequestRewardBasedVideo returns early; HandleRewardBasedVideoLoaded
    /// resets it to false.
    /// </summary>
    bool loadvideoReq = false;
    bool redwardSuccess = false;

    string adUnitId = "";

    // Use this for initialization
    void Start()
    {

    }
    
    public void HandleAdOpened(object sender, EventArgs args){}
    public void HandleAdClosing(object sender, EventArgs args){}
    public void OnAdLeavingApplication(object sender, EventArgs args){}
    
    public void HandleAdLoaded2(object sender, EventArgs args)
    {
        Debug.Log("////////////////1");
    }
    
    public void HandleAdFailedToLoad2(object sender, EventArgs args)
    {
        Debug.Log("////////////////2");
    }
    
    public void HandleAdOpened2(object sender, EventArgs args)
    {
        Debug.Log("////////////////3");
    }
    
    public void HandleAdClosing2(object sender, EventArgs args)
    {
        Debug.Log("////////////////4");
        if(finishInterstitial != null)
        {
            finishInterstitial(1);
        }
    }

    public void OnAdLeavingApplication2(object sender, EventArgs args)
    {
        Debug.Log("////////////////5");
    }
    
    // 보상 비디오 reqeust.
    private void RequestRewardBasedVideo(AdsType adsType)
    {
        // Only the six listed ad types go on, and any other value returns before the pending-load
        // flag is checked.
        switch (adsType)
        {
            case AdsType.startReward:
            case AdsType.shopCard:
            case AdsType.gameEndReward:
            case AdsType.rotateReward:
            case AdsType.gameReviveWorldTour:
            case AdsType.gameReviveBattle:
                break;
            default:
                return;
        }

        if(loadvideoReq == true)
        {
            return;
        }
    }

    public void ShowRewardBasedVideo(AdsType adsType, Action<int> ready, Action<int> result)
    {
        redwardSuccess = false;
        readyAdsEnd = ready;
        showAdsEnd = result;

        RequestRewardBasedVideo(adsType);
    }

    /// <summary>
    /// Only the ready callback is cleared, so a later load no longer reports readiness, while the
    /// result callback stays set for the close handler.
    /// </summary>
    public void CancelShowRewardBasedVideo()
    {
        readyAdsEnd = null;
    }
    
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
        loadvideoReq = false;
        if(readyAdsEnd != null)
        {
            readyAdsEnd(1);
        }
    }
    
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args){}
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args){}
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        readyAdsEnd = null;
        
        if(redwardSuccess == true)
        {
            showAdsEnd(1);
        }
        else
        {
            showAdsEnd(0);
        }

        redwardSuccess = false;
    }
    
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args){
			MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
	}
}
