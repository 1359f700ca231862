/*
 * Shows the selected character's weapon upgrade state and performs the upgrade. Init gathers the
 * star icons once. SetInfo then reads the user's weapon level and amount together with that
 * character's weapon table rows, picks a max, not-enough or upgradable display, and caches the
 * amount and gold cost for OnUpgrade. After a successful upgrade, OnUpgrade calls SetInfo again
 * and records mission and achievement progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIWeaponUpgradePart : MonoBehaviour
{
    [SerializeField]
    Text WeaponName;
    [SerializeField]
    GameObject WeaponAvailable;
    [SerializeField]
    GameObject WeaponUnable;
    [SerializeField]
    Image WeaponIcon1;
    [SerializeField]
    Image WeaponIcon2;
    [SerializeField]
    GameObject StarTurnOnAvailable;
    [SerializeField]
    GameObject StarTurnOnUnable;
    [SerializeField]
    Text UpgradePrice;
    [SerializeField]
    Image CurrentFillAmount;
    [SerializeField]
    Text CurrentCount;

    /// <summary>
    /// Filled by Init. SetInfo indexes both lists with the same i, so the unable container needs at
    /// least as many children as the available one.
    /// </summary>
    List<GameObject> StarTurnOnAvailableList = new List<GameObject>();
    List<GameObject> StarTurnOnUnableList = new List<GameObject>();

    /// <summary>
    /// Cached by SetInfo from the table row at the current level: the weapon amount consumed, then
    /// the gold price.
    /// </summary>
    int upgradeNeedAmount;
    int upgradeResAmount;

    /// <summary>
    /// True only when the last SetInfo found enough weapon amount for the next level.
    /// </summary>
    bool upgradeEnable = false;

    void Awake()
    {
    }

    /// <summary>
    /// Must run before SetInfo, or the star loop has nothing to iterate. Calling it again appends
    /// the same children a second time.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < StarTurnOnAvailable.transform.childCount; ++i)
        {
            StarTurnOnAvailableList.Add(StarTurnOnAvailable.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < StarTurnOnUnable.transform.childCount; ++i)
        {
            StarTurnOnUnableList.Add(StarTurnOnUnable.transform.GetChild(i).gameObject);
        }
    }

    public void SetInfo()
    {
        int currentSelectCharacterIndex = MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex;
        UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(currentSelectCharacterIndex);
        // When the user has no entry for this character, the panel keeps whatever it showed
        // before.
        if (userCharacterInfo != null)
        {
            int baseWeaponLevel = userCharacterInfo.weaponLv;
            int baseWeaponAmount = userCharacterInfo.weaponAmount;

            TableCharacterInfo tableCharacterData = MonoBehaviourSingleton<TableManager>.instance.CharacterList[currentSelectCharacterIndex];
            List<TableWeaponInfo> tableWeaponList = MonoBehaviourSingleton<TableManager>.instance.WeaponList[tableCharacterData.WeaponNo];
            LanguageInfo languageInfo_Weapon = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(tableWeaponList[0].Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (languageInfo_Weapon != null)
            {
                WeaponName.text = languageInfo_Weapon.Text;
                WeaponName.fontSize = languageInfo_Weapon.FontSize;
            }
            else
            {
                WeaponName.text = "no data";
            }

            upgradeEnable = false;
            // weaponLv is used as a row index, so the level counts as max once it reaches the row
            // count. With 5 rows, level 5 gives 5 + 1 > 5, which shows full fill and "amount/MAX".
            if (baseWeaponLevel + 1 > tableWeaponList.Count)
            {
                WeaponAvailable.SetActive(false);
                WeaponUnable.SetActive(true);
                CurrentFillAmount.fillAmount = 1.0f;
                CurrentCount.text = baseWeaponAmount.ToString() + "/MAX";
            }
            else
            {
                TableWeaponInfo tableCurrentWeaponData = tableWeaponList[baseWeaponLevel];

                upgradeNeedAmount = tableCurrentWeaponData.UpgradeAmount;
                upgradeResAmount = tableCurrentWeaponData.Price;

                // With 3 owned and UpgradeAmount 10, fill is 3 / 10 = 0.3 and the text reads
                // "3/10". The float cast prevents integer division from yielding 0.
                if (baseWeaponAmount < tableCurrentWeaponData.UpgradeAmount)
                {
                    WeaponAvailable.SetActive(false);
                    WeaponUnable.SetActive(true);
                    CurrentFillAmount.fillAmount = (float)baseWeaponAmount / tableCurrentWeaponData.UpgradeAmount;
                    CurrentCount.text = baseWeaponAmount + "/" + tableCurrentWeaponData.UpgradeAmount.ToString();
                }
                else
                {
                    // This branch does not touch the fill or count text, so those keep their
                    // values from an earlier call.
                    WeaponAvailable.SetActive(true);
                    WeaponUnable.SetActive(false);

                    UpgradePrice.text = tableCurrentWeaponData.Price.ToString();
                    upgradeEnable = true;
                }
            }

            // The icon and the name always come from row 0, whatever the level.
            WeaponIcon1.sprite = Resources.Load<Sprite>(tableWeaponList[0].UI);
            WeaponIcon2.sprite = Resources.Load<Sprite>(tableWeaponList[0].UI);

            for (int i = 0; i < StarTurnOnAvailableList.Count; ++i)
            {
                // Lights level - 1 stars. Level 3 lights stars 0 and 1, while levels 0 and 1 light
                // none.
                if (i < baseWeaponLevel - 1)
                {
                    StarTurnOnAvailableList[i].SetActive(true);
                    StarTurnOnUnableList[i].SetActive(true);
                }
                else
                {
                    StarTurnOnAvailableList[i].SetActive(false);
                    StarTurnOnUnableList[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Relies on the values cached by the last SetInfo, which must have been run for the currently
    /// selected character.
    /// </summary>
    public void OnUpgrade()
    {
        if (upgradeEnable == true)
        {
            if (Immortal<UserDataManager>.instance.GetGold() < upgradeResAmount)
            {
                // With too little gold, a notice popup opens and nothing is spent.
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
                return;
            }

            // Gold is spent only after UpgradeWeaponLv reports success. SetInfo runs after the
            // data change so the panel shows the new level.
            if (Immortal<UserDataManager>.instance.UpgradeWeaponLv(
                MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex,
                upgradeNeedAmount))
            {
                Immortal<UserDataManager>.instance.UseGold(upgradeResAmount);
                // The gold display is refreshed by a negative delta equal to the price just spent.
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-upgradeResAmount);
                SetInfo();
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Upgrade(2, MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex);

                Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.upgrade, 1);
                Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.Upgrade, 1);

                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.UpdateMissionNotify;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            }
        }
    }
}
