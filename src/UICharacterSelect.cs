/*
 * Runs the character selection screen. It keeps the chosen scroll-view slots in
 * selectCharacterList, marks them in CharacterScrollView, and sends UIMessages to UIManager to
 * enable play or to report picks. Each handler branches on GameManager's mode. Battle and
 * WorldTour keep a single pick. 1on1 keeps a P1/P2 pair in which -1 marks an unset P1. TagMatch
 * keeps an ordered list labelled from 1. OnMessage records the highlighted character and slot,
 * which OnBuy and SetSelectCharacterInfo later use. isSelectState, set through ChangeSelectState,
 * decides whether the select button adds a pick or removes one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterSelect : MonoBehaviour
{

    /// <summary>
    /// Only the scroll view's list is set up here; the selection state lives in fields that start
    /// empty.
    /// </summary>
    public void Init()
    {
        CharacterScrollView.InitList();
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// selectCharacterList is kept while the object is disabled, so every enable redraws the saved
    /// marks and resends StartPlayEnable when the saved picks already allow play. The button is
    /// always put back into add mode.
    /// </summary>
    private void OnEnable()
    {
        SelectInfo.SetActive(true);
        CharacterScrollView.gameObject.SetActive(true);

        ChangeSelectState(true);

        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
        {
            ButtonSelect.SetActive(true);
            ButtonSelectVS.SetActive(false);


            // In Battle a single pick is a complete selection, so it is marked "1P" and play is
            // enabled at once.
            if (selectCharacterList.Count == 1)
            {
                CharacterScrollView.SelectItemP1(selectCharacterList[0], true, "1P");


                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            ButtonSelect.SetActive(false);
            ButtonSelectVS.SetActive(true);

            // Entry 0 can be the -1 placeholder left when P2 picked first in OnSelectCharacterP2,
            // so negative entries are not marked.
            if (selectCharacterList.Count == 1)
            {
                if (selectCharacterList[0] >= 0)
                {
                    CharacterScrollView.SelectItemP1(selectCharacterList[0], true, "1P");
                }
            }
            else if (selectCharacterList.Count == 2)
            {
                if (selectCharacterList[0] >= 0)
                {
                    CharacterScrollView.SelectItemP1(selectCharacterList[0], true, "1P");
                }

                if (selectCharacterList[1] >= 0)
                {
                    CharacterScrollView.SelectItemP2(selectCharacterList[1], true);
                }
            }


            // Play needs two real slots. For example, [3, 7] qualifies, while [-1, 7] or [3] does
            // not.
            if (selectCharacterList.Count == 2 && selectCharacterList[0] >= 0 && selectCharacterList[1] >= 0)
            {
                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);

            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {
            ButtonSelect.SetActive(true);
            ButtonSelectVS.SetActive(false);

            // Each pick is labelled with its 1-based position, so [4, 9] shows "1" on slot 4 and
            // "2" on slot 9.
            for (int i = 0; i < selectCharacterList.Count; i++)
            {
                if (selectCharacterList[0] >= 0)
                {
                    CharacterScrollView.SelectItemP1(selectCharacterList[i], true, (i + 1).ToString());
                }
            }


            // TagMatch enables play once at least two characters are chosen.
            if (selectCharacterList.Count >= 2)
            {

                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);

            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            ButtonSelect.SetActive(true);
            ButtonSelectVS.SetActive(false);


            // WorldTour restores a single pick the same way Battle does.
            if (selectCharacterList.Count == 1)
            {
                CharacterScrollView.SelectItemP1(selectCharacterList[0], true, "1P");


                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            }
        }
    }

    /// <summary>
    /// Clears every pick and its mark and returns the select button to add mode, so the next press
    /// starts a fresh selection.
    /// </summary>
    public void ResetCharacterSelectInfo()
    {
        selectCharacterList.Clear();
        CharacterScrollView.Reset();
        ChangeSelectState(true);
    }

    /// <summary>
    /// Holds scroll-view slot indices, not character indices; the SetCharacterList message converts
    /// them. In 1on1, index 0 is P1 and index 1 is P2.
    /// </summary>
    private List<int> selectCharacterList = new List<int>();

    //UI
    [SerializeField]
    GameObject SelectInfo;
    [SerializeField]
    GameObject ButtonSelect;
    [SerializeField]
    GameObject ButtonSelectVS;
    [SerializeField]
    GameObject ButtonBuy;
    [SerializeField]
    Text Text_Select;
    [SerializeField]
    Text Text_Price;
    [SerializeField]
    Image Price_Icon;
    [SerializeField]
    GameObject ButtonUpgrade;
    [SerializeField]
    GameObject ButtonUpgradeDisable;

    /// <summary>
    /// Source of the highlighted character and slot, and the place where pick marks and labels are
    /// drawn.
    /// </summary>
    [SerializeField]
    UIScrollView_Character CharacterScrollView;

    [SerializeField]
    GameObject UpgradeEnableNotify;

    /// <summary>
    /// True means the select button adds the highlighted slot. False (TagMatch only) means it
    /// removes it.
    /// </summary>
    bool isSelectState = false;
    bool isCharacterSelectEnable = false;
    bool isCharacterUpgradeEnable = false;
    /// <summary>
    /// Set by OnMessage and used by OnBuy and SetSelectCharacterInfo to act on the highlighted
    /// character.
    /// </summary>
    int currentSelectCharacterIndex = 0;
    int currentSelectCharacterSlot = 0;

    //botton function
    public void OnSelectCharacter()
    {
        //play sound click 2
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        //處理選角的邏輯
        int characterIndex = CharacterScrollView.GetCurrentSelectCharacterIndex();
        // characterIndex identifies the character in the tables, while slotIndex is its position
        // in the scroll view; picks are stored by slot.
        int slotIndex = CharacterScrollView.GetCurrentSelectSlotIndex();

        // A slot of -1 means nothing is highlighted, so the press does nothing.
        if (slotIndex == -1)
        {
            return;
        }

        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
        {
            // In Battle only add mode acts. Picking a new slot replaces the single existing pick.
            if (isSelectState == true)
            {
                //選取

                if (selectCharacterList.Count == 1)
                {
                    //reset old chatacter
                    if (selectCharacterList[0] == slotIndex)
                        return;

                    // Pressing the already chosen slot returns just above without resending
                    // anything. Otherwise the old mark is cleared before the list is emptied.
                    CharacterScrollView.SelectItemP1(selectCharacterList[0], false, "");
                    selectCharacterList.Clear();
                }

                //set new character
                selectCharacterList.Add(slotIndex);
                CharacterScrollView.SelectItemP1(slotIndex, true, "1P");

                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {


            // A TagMatch press in add mode appends the slot. The CharacterSelect message carries
            // the character index in param1. param2 is 1 only when the list reaches exactly two,
            // so a third pick leaves it unset.
            if (isSelectState == true)
            {
                selectCharacterList.Add(slotIndex);

                //設定角色
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.CharacterSelect;
                message.param1 = characterIndex;
                if (selectCharacterList.Count == 2)
                {
                    //可以開始遊戲訊號
                    message.param2 = 1;
                }
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);

                // The label is the new count; for example, the third pick shows "3".
                CharacterScrollView.SelectItemP1(slotIndex, true, selectCharacterList.Count + "");

                // The highlighted slot is now chosen, so the button switches to remove mode for
                // it.
                ChangeSelectState(false);
            }
            else
            {

                //選取的角色取消
                int removeIndex = RemoveSelectCharacter(slotIndex);

                // RemoveSelectCharacter returns the slot's former position, or -1 when the slot
                // was not chosen, in which case nothing changes.
                if (removeIndex >= 0)
                {
                    //設定角色
                    UIMessage message = new UIMessage();
                    message.messageID = UIMessageDefine.CharacterUnSelect;
                    message.param1 = characterIndex;
                    // param2 tells receivers which position was removed. param3 is 1 once fewer
                    // than two picks remain.
                    message.param2 = removeIndex;

                    if (selectCharacterList.Count < 2)
                    {
                        //可以開始遊戲訊號
                        message.param3 = 1;
                    }
                    MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);


                    CharacterScrollView.SelectItemP1(slotIndex, false, "");

                    // The remaining picks are relabelled so the numbers close the gap. For
                    // example, removing the first of [5, 8, 2] leaves [8, 2], labelled "1" and
                    // "2".
                    for (int i = 0; i < selectCharacterList.Count; i++)
                    {
                        CharacterScrollView.SelectItemP1(selectCharacterList[i], true, (i + 1).ToString());
                    }

                    ChangeSelectState(true);
                }


            }

        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {

            // WorldTour uses the same single-pick replacement rule as Battle.
            if (isSelectState == true)
            {
                if (selectCharacterList.Count == 1)
                {
                    //reset old chatacter
                    if (selectCharacterList[0] == slotIndex)
                        return;

                    CharacterScrollView.SelectItemP1(selectCharacterList[0], false, "");
                    selectCharacterList.Clear();
                }

                //set new character
                selectCharacterList.Add(slotIndex);
                CharacterScrollView.SelectItemP1(slotIndex, true, "1P");




                //start play
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.StartPlayEnable;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            }

        }
    }

    /// <summary>
    /// This is the 1on1 P1 button. P1 always sits at index 0 of selectCharacterList and only add
    /// mode acts.
    /// </summary>
    public void OnSelectCharacterP1()
    {
        //play sound click 2
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        //處理選角的邏輯
        int characterIndex = CharacterScrollView.GetCurrentSelectCharacterIndex();
        int slotIndex = CharacterScrollView.GetCurrentSelectSlotIndex();

        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            if (isSelectState == true)
            {
                //選取

                //沒有就直接加
                if (selectCharacterList.Count == 0)
                {
                    // The first P1 pick is appended, which puts it at index 0.
                    CharacterScrollView.SelectItemP1(slotIndex, true, "1P");

                    selectCharacterList.Add(slotIndex);
                }
                else
                {
                    // Pressing the current P1 slot again changes nothing.
                    if (selectCharacterList[0] == slotIndex)
                        return;

                    // Index 0 may hold the -1 placeholder, which has no mark to clear.
                    if (selectCharacterList[0] >= 0)
                    {
                        CharacterScrollView.SelectItemP1(selectCharacterList[0], false, "");
                    }

                    CharacterScrollView.SelectItemP1(slotIndex, true, "1P");

                    // Overwriting in place keeps any P2 pick at index 1.
                    selectCharacterList[0] = slotIndex;
                }

                // Play is enabled only once both P1 and P2 hold real slots.
                if (selectCharacterList.Count == 2 && selectCharacterList[0] >= 0 && selectCharacterList[1] >= 0)
                {
                    //可以開始遊戲訊號
                    UIMessage message = new UIMessage();
                    message.messageID = UIMessageDefine.StartPlayEnable;
                    MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
                }
            }

        }
    }


    /// <summary>
    /// This is the 1on1 P2 button. P2 always ends up at index 1 of selectCharacterList.
    /// </summary>
    public void OnSelectCharacterP2()
    {
        //play sound click 2
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        //處理選角的邏輯
        int characterIndex = CharacterScrollView.GetCurrentSelectCharacterIndex();
        int slotIndex = CharacterScrollView.GetCurrentSelectSlotIndex();

        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            if (isSelectState == true)
            {
                //選取

                //沒有就直接加
                if (selectCharacterList.Count == 0)
                {
                    // With no picks yet, a -1 placeholder is added ahead of P2 so that P2 lands at
                    // index 1 and P1 can later overwrite index 0.
                    CharacterScrollView.SelectItemP2(slotIndex, true);

                    //設定角色
                    selectCharacterList.Add(-1);
                    selectCharacterList.Add(slotIndex);
                }
                else if (selectCharacterList.Count == 1)
                {
                    //P2select
                    CharacterScrollView.SelectItemP2(slotIndex, true);

                    //設定角色
                    selectCharacterList.Add(slotIndex);

                }
                else if (selectCharacterList.Count == 2)
                {

                    // Pressing the current P2 slot again changes nothing.
                    if (selectCharacterList[1] == slotIndex)
                        return;

                    if (selectCharacterList[1] >= 0)
                    {
                        //P2unselect
                        CharacterScrollView.SelectItemP2(selectCharacterList[1], false);
                    }

                    //P2select
                    CharacterScrollView.SelectItemP2(slotIndex, true);

                    // Overwriting index 1 replaces P2 and leaves P1 untouched.
                    selectCharacterList[1] = slotIndex;

                }

                if (selectCharacterList.Count == 2 && selectCharacterList[0] >= 0 && selectCharacterList[1] >= 0)
                {
                    //可以開始遊戲訊號
                    UIMessage message = new UIMessage();
                    message.messageID = UIMessageDefine.StartPlayEnable;
                    MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
                }

            }

        }
    }


    /// <summary>
    /// Buys the character recorded by the last OnMessage. Only gem and gold prices are handled, so
    /// other price types do nothing. A shortage opens notice popup 430.
    /// </summary>
    public void OnBuy()
    {
        //check is enough
        TableCharacterInfo item = MonoBehaviourSingleton<TableManager>.instance.GetCharacterInfo(currentSelectCharacterIndex);

        if(item.PriceType == ItemPriceType.gem)
        {
            // The balance is checked before spending, so a failed purchase changes nothing.
            if (Immortal<UserDataManager>.instance.GetGem() < item.Price)
            {
                //Gem不足
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
            }
            else
            {
                //bought new one
                Immortal<UserDataManager>.instance.UseGem(item.Price);
                // Passing the negative price makes the currency bar show, for example, "-300"
                // without the gain effect.
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(-item.Price);

                Immortal<UserDataManager>.instance.AddNewCharacter(currentSelectCharacterIndex);

                CharacterScrollView.RefreshCurrentItem();
                // After the unlock, the item and the buttons are redrawn so that Buy is hidden and
                // Select is shown for the same character.
                SetSelectCharacterInfo(currentSelectCharacterIndex, currentSelectCharacterSlot);

                //Analytics
                Firebase.Analytics.FirebaseAnalytics.LogEvent("BuyCharacter_" + currentSelectCharacterIndex);
                // The event name includes the index, for example "BuyCharacter_3", and the user
                // property records the new owned-character count.
                Firebase.Analytics.FirebaseAnalytics.SetUserProperty("CharacterCount", Immortal<UserDataManager>.instance.GetCharacterCount().ToString());
            }
        }
        else if (item.PriceType == ItemPriceType.gold)
        {
            if (Immortal<UserDataManager>.instance.GetGold() < item.Price)
            {
                //Gold不足
                MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
            }
            else
            {
                //bought new one
                Immortal<UserDataManager>.instance.UseGold(item.Price);
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-item.Price);

                Immortal<UserDataManager>.instance.AddNewCharacter(currentSelectCharacterIndex);

                CharacterScrollView.RefreshCurrentItem();
                SetSelectCharacterInfo(currentSelectCharacterIndex, currentSelectCharacterSlot);

                //Analytics
                Firebase.Analytics.FirebaseAnalytics.LogEvent("BuyCharacter_" + currentSelectCharacterIndex);
                Firebase.Analytics.FirebaseAnalytics.SetUserProperty("CharacterCount", Immortal<UserDataManager>.instance.GetCharacterCount().ToString());
            }
        }
    }

    /// <summary>
    /// Only switches the lobby to the character upgrade page; the upgrade itself happens on that
    /// page.
    /// </summary>
    public void OnUpgrade()
    {
        //play sound click 2
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterUpgrade);

    }




    /// <summary>
    /// Both select message kinds carry the character index in param1 and the slot in param2. The
    /// index is also sent to GameManager as lobby character 0.
    /// </summary>
    public void OnMessage(UIMessage message)
    {
        if (message.messageID == UIMessageDefine.CharacterSelect || message.messageID == UIMessageDefine.CurrentCharacterSelect)
        {
            //選角訊號
            MonoBehaviourSingleton<GameManager>.instance.SetLobbyCharacter(0, message.param1);

            //set current select
            currentSelectCharacterIndex = message.param1;
            // These are stored so that OnBuy and later refreshes act on the character highlighted
            // last.
            currentSelectCharacterSlot = message.param2;

            SetSelectCharacterInfo(currentSelectCharacterIndex, currentSelectCharacterSlot);
        }
        else if (message.messageID == UIMessageDefine.SetCharacterList)
        {
            // Converts the stored slots to character indices in list order. Entries, including any
            // -1 placeholder, are passed to GetCharacterIndex unchanged.
            List<int> tmpList = new List<int>();

            for (int i = 0; i < selectCharacterList.Count; i++)
            {
                tmpList.Add(CharacterScrollView.GetCharacterIndex(selectCharacterList[i]));
            }

            MonoBehaviourSingleton<GameManager>.instance.SetGameCharacterInfo(tmpList);
        }
    }

    /// <summary>
    /// Redraws the action buttons for one character. Select is allowed when the character is
    /// unlocked, or for any character in 1on1. Upgrade is allowed only when the character is
    /// unlocked.
    /// </summary>
    void SetSelectCharacterInfo(int characterIndex, int slot)
    {
        isCharacterSelectEnable = false;
        isCharacterUpgradeEnable = false;

        //check unlock
        if (Immortal<UserDataManager>.instance.IsCharacterUnlock(characterIndex) == true)
        {
            isCharacterSelectEnable = true;
            isCharacterUpgradeEnable = true;
        }

        //check 1vs1mode
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            isCharacterSelectEnable = true;
        }


        //switch info
        if (isCharacterSelectEnable == true)
        {
            // Battle, TagMatch and WorldTour use the single select button, while 1on1 uses the VS
            // button.
            if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle
                || MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
            {
                ButtonSelect.SetActive(true);
                ButtonSelectVS.SetActive(false);
            }
            else if(MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
            {
                ButtonSelect.SetActive(true);
                ButtonSelectVS.SetActive(false);
            }
            else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
            {
                ButtonSelect.SetActive(false);
                ButtonSelectVS.SetActive(true);
            }
           
            ButtonBuy.SetActive(false);
        }
        else
        {
            // A locked character shows Buy with its price. The icon is changed only for gem and
            // gold, so an inapp price keeps whichever icon was set before.
            ButtonSelect.SetActive(false);
            ButtonBuy.SetActive(true);

            TableCharacterInfo item = MonoBehaviourSingleton<TableManager>.instance.GetCharacterInfo(characterIndex);

            if (item.PriceType == ItemPriceType.inapp)
            {
                Text_Price.text = item.Price.ToString();
            }
            else if(item.PriceType == ItemPriceType.gem)
            {
                Text_Price.text = item.Price.ToString();
                Price_Icon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
            }
            else if (item.PriceType == ItemPriceType.gold)
            {
                Text_Price.text = item.Price.ToString();
                Price_Icon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
            }
            
        }


        //check double click
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() != GameManager.GameMode.Mode_Battle
            && MonoBehaviourSingleton<GameManager>.instance.GetGameMode() != GameManager.GameMode.Mode_1on1)
        {
            // In TagMatch the button follows the highlighted slot. An already chosen slot gets
            // remove mode. Nine picks hide the select button. Otherwise the button is in add mode.
            if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
            {
                if (isCharacterSelectEnable == true)
                {
                    if (IsSelectCharacterAlready(slot) == true)
                    {
                        ChangeSelectState(false);
                    }
                    else if (selectCharacterList.Count == 9)
                    {
                        ButtonSelect.SetActive(false);
                    }
                    else
                    {
                        ChangeSelectState(true);

                    }
                }
            }
        }

        //check upgrade
        if (isCharacterUpgradeEnable == true)
        {
            // The Upgrade button and its disabled counterpart are shown as alternatives.
            ButtonUpgrade.SetActive(true);
            ButtonUpgradeDisable.SetActive(false);
        }
        else
        {
            ButtonUpgrade.SetActive(false);
            ButtonUpgradeDisable.SetActive(true);
        }

        //check notify on button
        if (Immortal<UserDataManager>.instance.IsEnableUpgrade(characterIndex) == true)
        {
            // The upgrade notice depends only on IsEnableUpgrade, independent of the lock check
            // above.
            UpgradeEnableNotify.SetActive(true);
        }
        else
        {
            UpgradeEnableNotify.SetActive(false);
        }
    }

    /// <summary>
    /// Linear search over the stored slots, used by SetSelectCharacterInfo to decide TagMatch's
    /// button mode.
    /// </summary>
    bool IsSelectCharacterAlready(int slotIndex)
    {
        for (int i = 0; i < selectCharacterList.Count; i++)
        {
            if (selectCharacterList[i] == slotIndex)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the first matching slot and returns its old position. Later entries shift down by
    /// one, which is why OnSelectCharacter relabels them afterwards.
    /// </summary>
    int RemoveSelectCharacter(int slotIndex)
    {
        for (int i = 0; i < selectCharacterList.Count; i++)
        {
            if (selectCharacterList[i] == slotIndex)
            {
                selectCharacterList.RemoveAt(i);

                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Sets the button label from language entry 211 for add mode or 216 for remove mode. When the
    /// entry is missing, "no data" is shown with the previous font size. Also stores the mode in
    /// isSelectState.
    /// </summary>
    void ChangeSelectState(bool enable)
    {
        if (enable)
        {
            LanguageInfo word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(211, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (word != null)
            {
                Text_Select.text = word.Text;
                Text_Select.fontSize = word.FontSize;
            }
            else
            {
                Text_Select.text = "no data";
            }

            isSelectState = true;
        }
        else
        {
            LanguageInfo word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(216, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (word != null)
            {
                Text_Select.text = word.Text;
                Text_Select.fontSize = word.FontSize;
            }
            else
            {
                Text_Select.text = "no data";
            }

            isSelectState = false;
        }
    }
}
