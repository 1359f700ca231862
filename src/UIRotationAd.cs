/*
 * Shows one rotating ad reward: its goods icon, its amount, and either a claim button or a
 * countdown until it can be claimed. SetInfo reads the user's current reward number from
 * UserDataManager, looks it up in TableManager's rotation table, and computes the remaining wait
 * from the stored start time. GetReward grants the gold, gem or chest reward, advances the stored
 * reward number, and calls SetInfo again to redraw. The StartWait coroutine ticks the countdown
 * and turns the claim button on when it reaches zero. The showAdsFlag field blocks repeat claims
 * until SetInfo or an ad callback clears it.
 */
using Firebase.Analytics;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIRotationAd : MonoBehaviour {

    [SerializeField] private GameObject Goods;
    [SerializeField] private GameObject ButtonClaim;
    [SerializeField] private GameObject Disable;
    [SerializeField] private Text Amount;
    [SerializeField] private Text RemainTime;

    /// <summary>
    /// Remaining seconds as a float, so fractional game-time steps can be subtracted each tick.
    /// </summary>
    private float waitTimesecond;

    /// <summary>
    /// Time read when the app is paused, and the paused duration measured on resume.
    /// </summary>
    private double pauseTime, pausedTime;

    /// <summary>
    /// Goods object built by SetInfo; GetReward hands it to the chest popup result.
    /// </summary>
    private GameObject createGoods;
    private bool showAdsFlag = false;

    private Coroutine timer;

    private void Start() {
    }

    private void Update() {
    }

    private void OnEnable() {
        // The singletons are only read once the game manager reports init is done; before that,
        // nothing is drawn until SetInfo is called directly.
        if(MonoBehaviourSingleton<GameManager>.instance.InitReady) {
            SetInfo();
        }
    }

    /// <summary>
    /// Redraws the panel for the current reward and resets showAdsFlag, so it also ends a claim
    /// started by OnGetItem.
    /// </summary>
    public void SetInfo() {
        UserRotateAdInfo info = Immortal<UserDataManager>.instance.GetRotateAdInfo();

        if (info == null) {
            return;
        }

        //data가 없으면 나가기
        if(!MonoBehaviourSingleton<TableManager>.instance.RotationAdRewardList.ContainsKey(info.rewardNo)) {
            return;
        }

        TableRotationAdRewardInfo rewardInfo = MonoBehaviourSingleton<TableManager>.instance.RotationAdRewardList[info.rewardNo];

        createGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, rewardInfo.Goods);

        // Seconds left before the reward can be claimed, for example startTime 1000, WaitTime 600
        // and now 1300 give 300.
        int waitTime = info.startTime + rewardInfo.WaitTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();

        Amount.text = "x" + rewardInfo.Amount.ToString();

        if (waitTime <= 0) {
            ButtonClaim.SetActive(true);
            Disable.SetActive(false);
        } else {
            ButtonClaim.SetActive(false);
            Disable.SetActive(true);

            // Stops any running countdown first, so repeated SetInfo calls never leave two timers
            // writing the same label.
            if (timer != null) {
                StopCoroutine(timer);
            }
            timer = StartCoroutine(StartWait(waitTime));
        }

        showAdsFlag = false;
    }

    public void OnGetItem() {
        // Ignores taps while a claim is in progress.
        if (showAdsFlag) {
            return;
        }

        showAdsFlag = true;
        Debug.Log("rotationad广告=" + transform.name);
        GetReward();
	}

	/// <summary>
	/// Clears the guard on every result, but grants the reward and logs the analytics event only
	/// when the result is 1.
	/// </summary>
	private void AdsCallback_Rotate(int adsResult) {
        showAdsFlag = false;
        //激励视频结果
        if (adsResult == 1) {
            FirebaseAnalytics.LogEvent("Ads_RotateRewardFinish");
            GetReward();
        }
    }

    private void AdsCallback_Rotate_NoAds(int adsResult) {
        showAdsFlag = false;
        //激励视频结果
        if (adsResult == 1) {
            GetReward();
        }
    }

    /// <summary>
    /// Grants the reward for the stored reward number, then moves on to the next entry; it indexes
    /// the table directly, so the number must exist.
    /// </summary>
    private void GetReward() {
       
            UserRotateAdInfo info = Immortal<UserDataManager>.instance.GetRotateAdInfo();
        TableRotationAdRewardInfo rewardInfo = MonoBehaviourSingleton<TableManager>.instance.RotationAdRewardList[info.rewardNo];



		if (rewardInfo.ItemType == GameObjectType.gold) {
			Immortal<UserDataManager>.instance.AddGold(rewardInfo.Amount);
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(rewardInfo.Amount);
		} else if (rewardInfo.ItemType == GameObjectType.gem) {
			Immortal<UserDataManager>.instance.AddGem(rewardInfo.Amount);
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(rewardInfo.Amount);
		} else if (rewardInfo.ItemType == GameObjectType.chest) {

			// A chest reward rolls one entry, found at findIndex in chestList, and grants only
			// that entry.
			FindChestResult findResult = MonoBehaviourSingleton<TableManager>.instance.OpenChest(rewardInfo.Item);

			findResult.goods = createGoods;

            FindChestInfo findInfo = findResult.chestList[findResult.findIndex];

            if (findInfo.ItemType == GameObjectType.character) {
				//发放碎片

				UserCharacterInfo characterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(findInfo.Item);
				// Records the amount held before adding, so the popup can show the change.
				findInfo.currentAmount = characterInfo.amount;

				Immortal<UserDataManager>.instance.AddCharacterAmount(findInfo.Item, findInfo.Amount);

			} else if (findInfo.ItemType == GameObjectType.weapon) {
				//add weapon
				UserCharacterInfo characterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(findInfo.Item);
				findInfo.currentAmount = characterInfo.weaponAmount;

				Immortal<UserDataManager>.instance.AddWeaponAmount(findInfo.Item, findInfo.Amount);

			} else if (findInfo.ItemType == GameObjectType.skill) {
				//add skill
				findInfo.currentAmount = Immortal<UserDataManager>.instance.GetSkillAmount(findInfo.Item);
				// Marks the skill as newly acquired when AddSkillAmount returns 0.
				if (Immortal<UserDataManager>.instance.AddSkillAmount(findInfo.Item, findInfo.Amount) == 0) {
					findInfo.isNewAccuire = true;
				}
			} else if (findInfo.ItemType == GameObjectType.gem) {
				Immortal<UserDataManager>.instance.AddGem(findInfo.Amount);
				findInfo.getAmount = findInfo.Amount;

			} else if (findInfo.ItemType == GameObjectType.gold) {
				Immortal<UserDataManager>.instance.AddGold(findInfo.Amount);
				findInfo.getAmount = findInfo.Amount;
			}

			MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_ChestOpen(findResult, null);
        }

			// Moves on to the next reward and wraps to 1 once it passes the table's entry count,
			// for example 5 entries and RewardNo 5 give 6, which wraps to 1.
			int rewardNo = rewardInfo.RewardNo + 1;
        if (rewardNo > MonoBehaviourSingleton<TableManager>.instance.RotationAdRewardList.Count) {
            rewardNo = 1;
        }

        Immortal<UserDataManager>.instance.SetRotateAdInfo(rewardNo);

        SetInfo();
    }

    /// <summary>
    /// Counts down from waitTime seconds; for example 3725 shows 01:02:05.
    /// </summary>
    IEnumerator StartWait(int waitTime) {
        waitTimesecond = waitTime;
        int hour = (int)(waitTimesecond / 3600.0f);
        int min = (int)((waitTimesecond % 3600.0f) / 60.0f);
        int second = (int)(waitTimesecond % 60.0f);

        RemainTime.text = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", second);




        int currentTime = waitTime;
        float time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();

        do {
			yield return new WaitForSeconds(0.0166666f);
            // Subtracts the game time that actually passed since the last tick, not the nominal
            // frame delay.
            float t = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - time;
            time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
            waitTimesecond -= t;

            // Rewrites the label only when the whole-second value changes.
            if ((int)waitTimesecond != currentTime) {
                hour = (int)(waitTimesecond / 3600.0f);
                min = (int)((waitTimesecond % 3600.0f) / 60.0f);
                second = (int)(waitTimesecond % 60.0f);

                RemainTime.text = string.Format("{0:D2}", hour) + ":" + string.Format("{0:D2}", min) + ":" + string.Format("{0:D2}", second);
            }

            // The loop ends once the truncated remaining time reaches 0, then the claim button is
            // shown.
            currentTime = (int)waitTimesecond;

        } while (currentTime > 0);

        yield return new WaitForSeconds(0.1f);

        ButtonClaim.SetActive(true);
        Disable.SetActive(false);
    }

    #region region 观察者方法
    /// <summary>
    /// Stores the pause timestamp, and on resume stores how long the app was paused in pausedTime.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (pause) {
            pauseTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
        } else {
            pausedTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime() - pauseTime;
        }
    }
    #endregion
}
