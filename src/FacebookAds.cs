using UnityEngine;
using UnityEngine.UI;

public class FacebookAds : MonoBehaviourSingleton<FacebookAds>
{
#if !UNITY_EDITOR && UNITY_ANDROID
    private AudienceNetwork.InterstitialAd interstitialAd;
    private AudienceNetwork.InterstitialAd interstitialAd2;
    private bool isLoadedInterstitial;
    private bool isLoadedInterstitial2;
    private bool didCloseInterstitial;

    private AudienceNetwork.RewardedVideoAd rewardedVideoAd;
    private bool isLoadedRewardedVideoAd;
    private bool didRewardedVideoAd;
#endif

    private System.Action<int> showAdsEnd;
    private System.Action<int> readyAdsEnd;
    private bool redwardSuccess;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    #region 인터스티셜
    private void OnDestroy()
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        if (interstitialAd != null)
        {
            interstitialAd.Dispose();
        }

        if (interstitialAd2 != null)
        {
            interstitialAd2.Dispose();
        }

        if (rewardedVideoAd != null)
        {
            rewardedVideoAd.Dispose();
        }
#endif
    }

    private System.Action<int> showInterstitial;

    private bool loadInterstitialReq;

    private void LoadInterstitial()
    {
        string ID = "";
#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_INTERSTITIAL_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
        ID = "ANDROID_INTERSTITIAL_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_INTERSTITIAL_PLACEMENT_ID";
#else
        ID = "ANDROID_INTERSTITIAL_PLACEMENT_ID";
#endif

#if !UNITY_EDITOR && UNITY_ANDROID
        interstitialAd = new AudienceNetwork.InterstitialAd(ID);
        interstitialAd.Register(gameObject);
        interstitialAd.InterstitialAdDidLoad = () =>
        {
            Debug.Log("Interstitial ad loaded.");
            isLoadedInterstitial = true;
            didCloseInterstitial = false;

            if (loadInterstitialReq == true)
            {
                loadInterstitialReq = false;
                interstitialAd.Show();
                isLoadedInterstitial = false;
            }
        };
        interstitialAd.InterstitialAdDidFailWithError = (string error) =>
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
        };
        interstitialAd.InterstitialAdWillLogImpression = () =>
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd.InterstitialAdDidClick = () =>
        {
            Debug.Log("Interstitial ad clicked.");
        };
        interstitialAd.interstitialAdDidClose = () =>
        {
            Debug.Log("Interstitial ad did close.");
            didCloseInterstitial = true;

            if (interstitialAd != null)
            {
                interstitialAd.Dispose();
            }

            LoadInterstitial();

            if (showInterstitial != null)
            {
                showInterstitial(1);
                showInterstitial = null;
            }
        };
        interstitialAd.interstitialAdActivityDestroyed = () =>
        {
            if (!didCloseInterstitial)
            {
                Debug.Log("Interstitial activity destroyed without being closed first.");
                Debug.Log("Game should resume.");
            }
        };
        // Initiate the request to load the ad.
        interstitialAd.LoadAd();
#endif
    }

    public void ShowInterstitial(System.Action<int> result)
    {
        showInterstitial = result;

#if !UNITY_EDITOR && UNITY_ANDROID
        // Show the loaded Interstitial Ad
        if (isLoadedInterstitial)
        {
            interstitialAd.Show();
            isLoadedInterstitial = false;
        }
        else
        {
            if (interstitialAd != null)
            {
                interstitialAd.Dispose();
            }
            loadInterstitialReq = false;
            LoadInterstitial();

            if (showInterstitial != null)
            {
                showInterstitial(0);
                showInterstitial = null;
            }
        }
#else
        if (showInterstitial != null)
        {
            showInterstitial(0);
            showInterstitial = null;
        }
#endif
    }

    private void LoadInterstitial2()
    {
        string ID = "";

#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_INTERSTITIAL_2_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
        ID = "ANDROID_INTERSTITIAL_2_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_INTERSTITIAL_2_PLACEMENT_ID";
#else
        ID = "ANDROID_INTERSTITIAL_2_PLACEMENT_ID";
#endif

#if !UNITY_EDITOR && UNITY_ANDROID
        interstitialAd2 = new AudienceNetwork.InterstitialAd(ID);
        interstitialAd2.Register(gameObject);
        interstitialAd2.InterstitialAdDidLoad = () =>
        {
            Debug.Log("Interstitial ad loaded.");
            isLoadedInterstitial2 = true;
            didCloseInterstitial = false;

            if(loadInterstitialReq == true)
            {
                loadInterstitialReq = false;
                interstitialAd2.Show();
                isLoadedInterstitial2 = false;
            }
        };
        interstitialAd2.InterstitialAdDidFailWithError = (string error) =>
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);

            if (showInterstitial != null)
            {
                showInterstitial(0);
                showInterstitial = null;
            }
        };
        interstitialAd2.InterstitialAdWillLogImpression = () =>
        {
            Debug.Log("Interstitial ad logged impression.");
        };
        interstitialAd2.InterstitialAdDidClick = () =>
        {
            Debug.Log("Interstitial ad clicked.");
        };
        interstitialAd2.interstitialAdDidClose = () =>
        {
            Debug.Log("Interstitial ad did close.");
            didCloseInterstitial = true;

            if (interstitialAd2 != null)
            {
                interstitialAd2.Dispose();
            }

            LoadInterstitial2();

            if (showInterstitial != null)
            {
                showInterstitial(1);
                showInterstitial = null;
            }
        };
        interstitialAd2.interstitialAdActivityDestroyed = () =>
        {
            if (!didCloseInterstitial)
            {
                Debug.Log("Interstitial activity destroyed without being closed first.");
                Debug.Log("Game should resume.");
            }
        };
        // Initiate the request to load the ad.
        interstitialAd2.LoadAd();
#endif
    }

    public void ShowInterstitial2(System.Action<int> result)
    {
        showInterstitial = result;

#if !UNITY_EDITOR && UNITY_ANDROID
        // Show the loaded Interstitial Ad
        if (isLoadedInterstitial2)
        {
            interstitialAd2.Show();
            isLoadedInterstitial2 = false;
        }
        else
        {
            if (interstitialAd2 != null)
            {
                interstitialAd2.Dispose();
            }
            loadInterstitialReq = true;
            LoadInterstitial2();
        }
#else
        if (showInterstitial != null)
        {
            showInterstitial(0);
            showInterstitial = null;
        }
#endif
    }
    #endregion

    #region 리워드 비디오
    public void RequestRewardBasedVideo(AdsType adsType, System.Action<int> ready, System.Action<int> result)
    {
        string ID = "";

        if (adsType == AdsType.openChest)
        {
#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_OPEN_CHEST_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_OPEN_CHEST_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_OPEN_CHEST_PLACEMENT_ID";
#else
            ID = "ANDROID_OPEN_CHEST_PLACEMENT_ID";
#endif
        }
        else if (adsType == AdsType.shopCard)
        {
#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_SHOP_CARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_SHOP_CARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_SHOP_CARD_PLACEMENT_ID";
#else
            ID = "ANDROID_SHOP_CARD_PLACEMENT_ID";
#endif
        }
        else if (adsType == AdsType.gameEndReward)
        {
#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_GAME_END_REWARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_GAME_END_REWARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_GAME_END_REWARD_PLACEMENT_ID";
#else
            ID = "ANDROID_GAME_END_REWARD_PLACEMENT_ID";
#endif
        }
        else if (adsType == AdsType.rotateReward)
        {
#if UNITY_EDITOR && UNITY_IOS
        ID = "IOS_ROTATE_REWARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_ROTATE_REWARD_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
        ID = "IOS_ROTATE_REWARD_PLACEMENT_ID";
#else
            ID = "ANDROID_ROTATE_REWARD_PLACEMENT_ID";
#endif
        }
        else if(adsType == AdsType.gameReviveWorldTour)
        {
#if UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_WORLD_TOUR_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_REVIVE_WORLD_TOUR_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_WORLD_TOUR_PLACEMENT_ID";
#else
            ID = "ANDROID_REVIVE_WORLD_TOUR_PLACEMENT_ID";
#endif
        }
        else if (adsType == AdsType.gameReviveBattle)
        {
#if UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_BATTLE_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_REVIVE_BATTLE_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_BATTLE_PLACEMENT_ID";
#else
            ID = "ANDROID_REVIVE_BATTLE_PLACEMENT_ID";
#endif
        }
        else if (adsType == AdsType.gameReviveTag)
        {
#if UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_TAG_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_ANDROID
            ID = "ANDROID_REVIVE_TAG_PLACEMENT_ID";
#elif !UNITY_EDITOR && UNITY_IOS
            ID = "IOS_REVIVE_TAG_PLACEMENT_ID";
#else
            ID = "ANDROID_REVIVE_TAG_PLACEMENT_ID";
#endif
        }

        readyAdsEnd = ready;
            showAdsEnd = result;

        LoadRewardedVideo(ID);
    }
    
    // 리워드 비디오 로드
    private void LoadRewardedVideo(string placeID)
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(placeID);
            rewardedVideoAd.Register(gameObject);
            rewardedVideoAd.RewardedVideoAdDidLoad = () =>
            {
                Debug.Log("RewardedVideo ad loaded.");
                isLoadedRewardedVideoAd = true;
                didRewardedVideoAd = false;



                if (readyAdsEnd != null)
                {
                    readyAdsEnd(1);
                }

                ShowRewardedVideo();
            };
            rewardedVideoAd.RewardedVideoAdDidFailWithError = (string error) =>
            {
                Debug.Log("RewardedVideo ad failed to load with error: " + error);
                if (rewardedVideoAd != null)
                {
                    rewardedVideoAd.Dispose();
                }
                if(readyAdsEnd != null)
                {
                    readyAdsEnd(0);
                }
            };
            rewardedVideoAd.RewardedVideoAdWillLogImpression = () =>
            {
                Debug.Log("RewardedVideo ad logged impression.");
            };
            rewardedVideoAd.RewardedVideoAdDidClick = () =>
            {
                Debug.Log("RewardedVideo ad clicked.");
            };
            rewardedVideoAd.RewardedVideoAdDidSucceed = () =>
            {
                Debug.Log("Rewarded video ad validated by server");
            };
            rewardedVideoAd.RewardedVideoAdDidFail = () =>
            {
                Debug.Log("Rewarded video ad not validated, or no response from server");
            };

            rewardedVideoAd.RewardedVideoAdDidClose = () =>
            {
                Debug.Log("Rewarded video ad did close.");
                didRewardedVideoAd = true;

                if (rewardedVideoAd != null)
                {
                    rewardedVideoAd.Dispose();
                }

                if (showAdsEnd != null)
                {
                    showAdsEnd(1);
                }
            };
            rewardedVideoAd.rewardedVideoAdActivityDestroyed = () =>
            {
                if (!didRewardedVideoAd)
                {
                    Debug.Log("Rewarded video activity destroyed without being closed first.");
                    Debug.Log("Game should resume. User should not get a reward.");
                }
            };

            // Initiate the request to load the ad.
            rewardedVideoAd.LoadAd();
#endif
    }
    
    // 리워드 비디오 보기
    private void ShowRewardedVideo()
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        if (isLoadedRewardedVideoAd)
        {
            rewardedVideoAd.Show();
            isLoadedRewardedVideoAd = false;
        }
#endif
    }
    #endregion
}
