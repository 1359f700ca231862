/*
 * Offers a revive during a 3-second countdown, paid for by an ad (type 0) or by gems (any other
 * type). SetInfo sets up the buttons and starts ShowRevivePopup, which drains the gauge and
 * reports 0 when time runs out; OnRevive reports 1 once the player has paid. The reviveGaugeActive
 * and openShopPopup flags are shared between OnRevive and the coroutine, and pause the countdown
 * while the player is short of gems. ClosePopup deactivates the object, which in Unity also stops
 * its running coroutines, so a paid revive is not followed by a timeout 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopup_Revive : MonoBehaviour
{
    [SerializeField] GameObject buttomAds;
    [SerializeField] GameObject buttomGem;
    [SerializeField] Text price;
    [SerializeField] Image gauge;

    int selectType;
    Action<int> actionReviveResult;

    bool reviveGaugeActive = false;
    bool openShopPopup = false;
    bool showAdsFlag = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetInfo(int type, Action<int> result)
    {
        // Every flag is reset here, so a reused popup starts with a running, unpaused gauge.
        selectType = type;
        actionReviveResult = result;
        reviveGaugeActive = true;
        openShopPopup = false;
        showAdsFlag = false;
        if (type == 0)
        {
            buttomAds.SetActive(true);
            buttomGem.SetActive(false);
        }
        else
        {
            // The gold/gem bar is shown only for the gem option; ClosePopup hides it again.
            MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(true);
            buttomAds.SetActive(false);
            buttomGem.SetActive(true);
            price.text = MonoBehaviourSingleton<GameConfig>.instance.GetReviveNeedGem.ToString();
        }
        StartCoroutine(ShowRevivePopup());
    }

    public void OnRevive()
    {
        Debug.Log("复活="+transform.name);
        if (selectType == 0)
        {
            ShowAds();
        }
        else
        {
            // Not enough gems: the countdown pauses and a notice opens. openShopPopup tells the
            // coroutine to resume once IsOpenPopupShop reports false.
            if (Immortal<UserDataManager>.instance.GetGem() < MonoBehaviourSingleton<GameConfig>.instance.GetReviveNeedGem)
            {
                reviveGaugeActive = false;
                openShopPopup = true;
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430);
            }
            else
            {
                // Gems are spent and the counter lowered before the popup closes; the callback
                // then gets 1.
                Immortal<UserDataManager>.instance.UseGem(MonoBehaviourSingleton<GameConfig>.instance.GetReviveNeedGem);
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(-MonoBehaviourSingleton<GameConfig>.instance.GetReviveNeedGem);
                ClosePopup();
                if (actionReviveResult != null)
                {
                    actionReviveResult(1);
                }
            }
        }
    }

    IEnumerator ShowRevivePopup()
    {
        // waitTime sums only unpaused scaled game time, so a paused game or an open shop does not
        // use up the 3 seconds.
        float waitTime = 0f;
        float time = 3f;
        float fillAmount = 1;
        gauge.fillAmount = 1;
        // A colour tween speed of 1/3 matches the 3-second countdown.
        gauge.GetComponent<TweenCurveUIColor>().curveSpeed = 1 / time;
        gauge.GetComponent<TweenCurveUIColor>().Play();
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
        while (true)
        {
            // This wait is about one frame at 60 fps. The real time step comes from the scaled
            // game clock, not from the wait.
            yield return new WaitForSeconds(0.016666f);
            float deltaTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
            // While paused, checkTime still advances above, so the paused span is never added to
            // waitTime later.
            if (reviveGaugeActive == false)
            {
                if (openShopPopup == true)
                {
                    // Resumes with waitTime reset to 0, which gives the full 3 seconds again, and
                    // restarts the tween from its start.
                    if (MonoBehaviourSingleton<UIManager>.instance.GetPopup.IsOpenPopupShop() == false)
                    {
                        waitTime = 0f;
                        reviveGaugeActive = true;
                        openShopPopup = false;
                        gauge.GetComponent<TweenCurveUIColor>().Stop(false);
                        gauge.GetComponent<TweenCurveUIColor>().Play();
                    }
                }
                continue;
            }

            waitTime += deltaTime;
            // Example: after 1.5 s the fill is (3 - 1.5) / 3 = 0.5. At 3 s or more it reaches 0
            // and the loop ends.
            fillAmount = (time - waitTime) / time;
            gauge.fillAmount = fillAmount;
            if (waitTime >= time)
            {
                break;
            }
        }

        // Reached only on timeout, so the callback gets 0.
        ClosePopup();
        if (actionReviveResult != null)
        {
            actionReviveResult(0);
        }
    }

    void ShowAds()
    {

        if (showAdsFlag == true)
            return;
        showAdsFlag = true;
        reviveGaugeActive = false;

        showAdsFlag = false;
        Debug.Log("复活广告="+transform.name);
        ClosePopup();
        if (actionReviveResult != null)
        {
            actionReviveResult(1);
        }
    }

    void ClosePopup()
    {
        // Deactivating the object also stops ShowRevivePopup. Because of this, no 0 is reported
        // after a 1.
        MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(false);
        gameObject.SetActive(false);
    }
}
