/*
 * Runs ads through ordered provider lists. A rewarded or interstitial request starts at the first
 * delegate in its list. Whenever a provider reports it could not show, the request moves to the
 * next one, until one shows or the list runs out, which reports 0. The Google AdMob and Facebook
 * wrappers show the shared loading popup around each request and turn provider codes into the
 * result pairs the chain expects. A successful reward is reported 0.3 seconds after the provider's
 * own callback, through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviourSingleton<AdManager>
{
    /// <summary>
    /// Reward providers, tried in list order by RunShowAds; when the list is empty, ShowRewardVideo
    /// reports 0 at once.
    /// </summary>
    List<ShowAdsFunc> showRewardAdsTypePrioty = new List<ShowAdsFunc>();
    /// <summary>
    /// Interstitial providers, tried in list order; when the list is empty, ShowInterstitial
    /// reports 0 at once.
    /// </summary>
    List<ShowAdsFunc2> showInterstitialAdsTypePrioty = new List<ShowAdsFunc2>();

    /// <summary>
    /// Set back to false by the reward wrappers once a provider answers.
    /// </summary>
    bool showAdsFlag = false;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        Debug.Log("AdManager Init ");
    }

    /// <summary>
    /// Calls showResult with 0 when no provider shows an ad, otherwise with the first non-zero code
    /// a provider returns.
    /// </summary>
    public void ShowInterstitial(System.Action<int> showResult)
    {
        if (showInterstitialAdsTypePrioty.Count == 0)
        {
            if (showResult != null)
            {
                showResult(0);
            }
            return;
        }


        int index = 0;

        ShowAdsFunc2 showAds = showInterstitialAdsTypePrioty[index];

        ShowInterstitial(showAds, index, showResult);
    }

    /// <summary>
    /// Each step receives index by value, so the closure's ++index advances only this chain; with
    /// two providers where the first reports 0 and the second 1, showResult gets 1.
    /// </summary>
    private void ShowInterstitial(ShowAdsFunc2 showAds, int index, System.Action<int> showResult)
    {
        showAds((int result) =>
        {
            if (result == 0)
            {
                if (++index < showInterstitialAdsTypePrioty.Count)
                {
                    ShowAdsFunc2 nextShowAds = showInterstitialAdsTypePrioty[index];
                    ShowInterstitial(nextShowAds, index, showResult);
                }
                else
                {
                    if (showResult != null)
                    {
                        showResult(0);
                    }
                }
            }
            else
            {
                if (showResult != null)
                {
                    showResult(result);
                }
            }
        });
    }


    /// <summary>
    /// Turns a Facebook result of 1 into a delayed 1 and any other code into 0, so a failed
    /// Facebook call lets the interstitial chain move on.
    /// </summary>
    private void ShowInterstitialFacebook(System.Action<int> showResult)
    {
        MonoBehaviourSingleton<FacebookAds>.instance.ShowInterstitial((int result) =>
        {
            if (result == 1)
            {
                StartCoroutine(ShowVideoEnd(showResult));
            }
            else
            {
                if (showResult != null)
                {
                    showResult(0);
                }
            }
        });
    }

    private void ShowInterstitialUnity(System.Action<int> showResult)
    {

    }

    /// <summary>
    /// Shows the loading popup until Facebook's ShowInterstitial2 answers, then reports a delayed 1
    /// for result 1 and an immediate 0 for anything else.
    /// </summary>
    public void ShowRewardFacebookTemp(System.Action<int> showResult)
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
        MonoBehaviourSingleton<FacebookAds>.instance.ShowInterstitial2((int result) =>
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);

            if (result == 1)
            {
                StartCoroutine(ShowVideoEnd(showResult));
            }
            else
            {
                if (showResult != null)
                {
                    showResult(0);
                }
            }
        });
    }

    /// <summary>
    /// adsType is passed unchanged to every provider in the chain; the final code reaches
    /// showResult, where 0 means no provider could show.
    /// </summary>
    public void ShowRewardVideo(AdsType adsType, System.Action<int> showResult)
    {
        Debug.Log("ShowRewardVideo " + showRewardAdsTypePrioty.Count); 
        if (showRewardAdsTypePrioty.Count == 0)
        {
            if (showResult != null)
            {
                showResult(0);
            }
            return;
        }

        int index = 0;

        ShowAdsFunc showAds = showRewardAdsTypePrioty[index];

        RunShowAds(adsType, showAds, index, showResult);
    }

    /// <summary>
    /// Provider callbacks give (readyAds, rewardResult): readyAds 0 means this provider could not
    /// show, so the next is tried; any other readyAds ends the chain and forwards rewardResult, so
    /// (1, 0) reports 0 and (1, 1) reports 1.
    /// </summary>
    private void RunShowAds(AdsType adsType, ShowAdsFunc showAds, int index, System.Action<int> showResult)
    {
        showAds(adsType, (int readyAds, int rewardResult) =>
        {
            if (readyAds == 0)
            {
                if (++index < showRewardAdsTypePrioty.Count)
                {
                    ShowAdsFunc nextShowAds = showRewardAdsTypePrioty[index];
                    RunShowAds(adsType, nextShowAds, index, showResult);
                }
                else
                {
                    if (showResult != null)
                    {
                        showResult(0);
                    }
                }
            }
            else
            {
                if (showResult != null)
                {
                    showResult(rewardResult);
                }
            }
        });

    }

    /// <summary>
    /// The ready callback hides the loading popup and, on 0, reports (0, 0) so the chain moves on;
    /// the reward callback reports (1, 1) after the delay for a reward of 1, and (1, 0) otherwise.
    /// </summary>
    private void ShowRewardVideoGoogle(AdsType adsType, System.Action<int, int> result)
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
        MonoBehaviourSingleton<GoogleAdmob>.instance.ShowRewardBasedVideo(adsType, (int ready) =>
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
            if (ready == 0)
            {
                showAdsFlag = false;
                if (result != null)
                {
                    result(0, 0);
                }
            }

        }, (int rewardResult) =>
        {
            if (rewardResult == 1)
            {
                StartCoroutine(ShowVideoEnd(result));
            }
            else
            {
                if (result != null)
                {
                    result(1, 0);
                }
            }
            showAdsFlag = false;
        }
        );
    }

    /// <summary>
    /// Same flow as ShowRewardVideoGoogle, with FacebookAds.RequestRewardBasedVideo supplying the
    /// ready and reward callbacks.
    /// </summary>
    private void ShowRewardVideoFacebook(AdsType adsType, System.Action<int, int> result)
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
        MonoBehaviourSingleton<FacebookAds>.instance.RequestRewardBasedVideo(adsType, (int ready) =>
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
            if (ready == 0)
            {
                showAdsFlag = false;
                if (result != null)
                {
                    result(0, 0);
                }
            }

        }, (int rewardResult) =>
        {
            if (rewardResult == 1)
            {
                StartCoroutine(ShowVideoEnd(result));
            }
            else
            {
                if (result != null)
                {
                    result(1, 0);
                }
            }
            showAdsFlag = false;
        }
        );
    }

    public void ShowRewardVideoUnity(AdsType adsType, System.Action<int, int> result)
    {

    }


    /// <summary>
    /// The 0.3 second wait uses WaitForSeconds, which follows Time.timeScale, so with a time scale
    /// of 0 the result is held back until time runs again.
    /// </summary>
    private IEnumerator ShowVideoEnd(System.Action<int> result)
    {
        yield return new WaitForSeconds(0.3f);
        if (result != null)
        {
            result(1);
        }
    }

    /// <summary>
    /// Two-argument form for the reward chain: reports (1, 1), meaning shown and rewarded.
    /// </summary>
    private IEnumerator ShowVideoEnd(System.Action<int, int> result)
    {
        yield return new WaitForSeconds(0.3f);
        if (result != null)
        {
            result(1, 1);
        }
    }

    /// <summary>
    /// Reward provider signature; the callback takes the (ready, reward) codes that RunShowAds
    /// reads.
    /// </summary>
    private delegate void ShowAdsFunc(AdsType adsType, System.Action<int, int> result);

    /// <summary>
    /// Interstitial provider signature; the callback takes one code, where 0 means not shown.
    /// </summary>
    private delegate void ShowAdsFunc2(System.Action<int> result);

    enum ShowAdsType
    {
        Google,
        Facebook,
        Unity,
    }

}
