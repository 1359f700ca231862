/*
 * Shows one character's upgrade progress. SetInfo reads the user's level and piece amount, then
 * takes the upgrade table row indexed by that level. It shows a MAX state, a progress gauge, or an
 * enabled button with its gold price. The needed amount, price and enabled flag are cached, and
 * OnUpgrade spends using those cached values for the character UIManager's main UI reports as
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterUpgradeInfo : MonoBehaviour 
{
    [SerializeField]
    GameObject UpgradeEnable;
    [SerializeField]
    GameObject UpgradeDisable;

    [SerializeField]
    Text NeedAmount;
    [SerializeField]
    Image CurrentGauge;
    [SerializeField]
    Text UpgradePrice;


    /// <summary>
    /// Cached by SetInfo from the row for the current level and read by OnUpgrade.
    /// </summary>
    int upgradeNeedAmount = 0;
    int upgradeResAmount = 0;
    bool upgradeEnable = false;

    // Use this for initialization
    void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void SetInfo(int characterIndex)
    {
        // If the user has no record for this character, nothing is updated and the previous
        // display and cache stay.
        UserCharacterInfo characterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterIndex);

        if (characterInfo != null)
        {
            int lv = -1;
            int amount = -1;

            lv = characterInfo.lv;
            amount = characterInfo.amount;


            TableCharacterInfo baseInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[characterIndex];


            //進化表
            List<TableCharacterUpgradeInfo> upgradeInfoList = MonoBehaviourSingleton<TableManager>.instance.CharacterUpgradeList[characterIndex];

            // The level indexes the upgrade list directly. For example, with 3 rows, levels 0 to 2
            // have a row, while level 3 shows "amount/MAX" with a full gauge and disables
            // upgrading.
            if (upgradeInfoList.Count < (lv + 1))   //第幾階前的碎片數
            {
                UpgradeEnable.SetActive(false);
                UpgradeDisable.SetActive(true);
                NeedAmount.text = amount + "/MAX";
                CurrentGauge.fillAmount = 1.0f;
                upgradeEnable = false;
            }
            else
            {
                TableCharacterUpgradeInfo upgradeInfo = upgradeInfoList[lv];
                upgradeNeedAmount = upgradeInfo.UpgradeAmount;
                upgradeResAmount = upgradeInfo.Price;

                if(amount < upgradeInfo.UpgradeAmount)
                {
                    UpgradeEnable.SetActive(false);
                    UpgradeDisable.SetActive(true);
                    NeedAmount.text = amount + " / " + upgradeInfo.UpgradeAmount;
                    // The gauge is the ratio of pieces owned to pieces needed. For example, 6 of
                    // 10 pieces gives 0.6.
                    CurrentGauge.fillAmount = amount / (float)upgradeInfo.UpgradeAmount;
                    upgradeEnable = false;
                }
                else
                {
                    // With enough pieces the price is shown instead of the gauge, and upgrading
                    // becomes possible.
                    UpgradeEnable.SetActive(true);
                    UpgradeDisable.SetActive(false);
                    UpgradePrice.text = upgradeInfo.Price.ToString();
                    upgradeEnable = true;
                }

               
            }
        }
    }


    /// <summary>
    /// Acts only when the last SetInfo enabled upgrading. Gold is compared with the cached price,
    /// and a shortage opens notice popup 430. Gold is spent only if UpgradeCharacterLv reports
    /// success with the cached piece amount.
    /// </summary>
    public void OnUpgrade()
    {
        if(upgradeEnable)
        {
            //check res
            if (Immortal<UserDataManager>.instance.GetGold() < upgradeResAmount)
            {
                //Gold不足
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
            }
            else
            {

                if (Immortal<UserDataManager>.instance.UpgradeCharacterLv(MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex, upgradeNeedAmount))
                {
                    //use 
                    Immortal<UserDataManager>.instance.UseGold(upgradeResAmount);
                    MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-upgradeResAmount);

                    // SetInfo is rerun so the display moves to the next level's row before the
                    // completion message, the popup, and the daily mission and achievement
                    // counters (+1 each) follow.
                    SetInfo(MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex);
                    //升級訊號
                    UIMessage messageUpgrade = new UIMessage();
                    messageUpgrade.messageID = UIMessageDefine.UpgradeCharacterComplete;
                    MonoBehaviourSingleton<UIManager>.instance.OnMessage(messageUpgrade);
                    //開啟完成彈跳視窗
                    MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Upgrade(UIPopupType.CharacterSkin, MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex);
                    //Daily Mission update
                    Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.upgrade, 1);

                    Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.Upgrade, 1);
                }
            }
        }
    }
}
