/*
 * Owns every popup in the scene and keeps the open ones in a stack, with one shared background
 * placed beneath them. Each OpenPopup_ method pushes its popup through OpenPopup and then calls
 * that popup's own setup. ClosePopup pops the top popup, and when the stack empties it hides the
 * background and shows the gold and gem display again. Init must run first: it hides all popups
 * and builds the shop, chest shop, tag match and ranking lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupManager : MonoBehaviour
{
    /// <summary>
    /// Stack of open popups, with the last entry on top; the back button and the chest and card
    /// openers act on the last entry.
    /// </summary>
    private List<GameObject> currentPopup = new List<GameObject>();

    [SerializeField] GameObject PopupBG;
    [SerializeField] GameObject Popup_Setting;
    [SerializeField] GameObject Popup_DailyMission;
    [SerializeField] GameObject Popup_Shop;
    [SerializeField] GameObject Popup_TagMatchInfo;
    [SerializeField] GameObject Popup_Rate;
    [SerializeField] GameObject Popup_NoAds;
    [SerializeField] GameObject Popup_ChestShop;
    [SerializeField] GameObject Popup_GameResult;
    [SerializeField] GameObject Popup_ChestOpen;
    
    [SerializeField] GameObject Pop_BuyCardItem;
    [SerializeField] GameObject Pop_Upgrade;

    [SerializeField] GameObject Pop_Notice;
    [SerializeField] GameObject Pop_Probabilities;
    [SerializeField] GameObject Pop_Rank;
    [SerializeField] GameObject Pop_ChangeNickName;
    [SerializeField] GameObject Pop_NewSeason;
    [SerializeField] GameObject Pop_Loading;
    

    public void FirstInit()
    {

    }

    /// <summary>
    /// The shop and tag match InitList calls append entries, so a second Init adds a second set of
    /// them.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(true);
        PopupBG.SetActive(false);
        Popup_Setting.SetActive(false);
        Popup_DailyMission.SetActive(false);
        Popup_Shop.SetActive(false);
        Popup_TagMatchInfo.SetActive(false);
        Popup_Rate.SetActive(false);
        Popup_NoAds.SetActive(false);
        Popup_ChestShop.SetActive(false);
        Popup_GameResult.SetActive(false);
        Popup_ChestOpen.SetActive(false);
        Pop_BuyCardItem.SetActive(false);
        Pop_Upgrade.SetActive(false);
        Pop_Notice.SetActive(false);
        Pop_Loading.SetActive(false);
        Pop_Probabilities.SetActive(false);
        Pop_Rank.SetActive(false);
        Pop_ChangeNickName.SetActive(false);
        Pop_NewSeason.SetActive(false);

        Popup_TagMatchInfo.GetComponent<UIPopup_TagMatchInfo>().InitList();
        Popup_Shop.GetComponent<UIPopup_Shop>().InitList();
        Popup_ChestShop.GetComponent<UIPopup_ChestShop>().InitList();
        Pop_Rank.GetComponent<UIPopup_Ranking>().InitList();
    }

    public void OpenPopup_Setting()
    {
        OpenPopup(Popup_Setting);
        Popup_Setting.GetComponent<UIPopup_Setting>().Open();
    }

    public void OpenPopup_DailyMission()
    {
        // The true flag keeps the gold and gem display visible over this popup.
        OpenPopup(Popup_DailyMission, true);
        Popup_DailyMission.GetComponent<UIPopup_DailyMission>().SetInfo();
    }
    
    public void OpenPopup_Shop(int type)
    {
        // When the shop is already open it is only re-priced, so it is not pushed onto the stack a
        // second time.
        if(Popup_Shop.activeSelf)
        {
            Popup_Shop.GetComponent<UIPopup_Shop>().Open((ItemPriceType)type);
        } else {
            OpenPopup(Popup_Shop, true);
            Popup_Shop.GetComponent<UIPopup_Shop>().Open((ItemPriceType)type);
        }
    }

    public bool IsOpenPopupShop()
    {
        return Popup_Shop.activeSelf;
    }

    public void OpenPopup_TagMatchInfo()
    {
        OpenPopup(Popup_TagMatchInfo);
    }

    public void OpenPopup_Rate()
    {
        OpenPopup(Popup_Rate);
    }

    public void OpenPopup_NoAds()
    {
        OpenPopup(Popup_NoAds);
        Popup_NoAds.GetComponent<UIPopup_NoAds>().SetInfo();
    }
    
    public void OpenPopup_ChestShop(int type)
    {
        OpenPopup(Popup_ChestShop, true);
        
        if(type == 0)
        {
            Popup_ChestShop.GetComponent<UIPopup_ChestShop>().OnChest();
        } else {
            Popup_ChestShop.GetComponent<UIPopup_ChestShop>().OnCard();
        }
    }

    public void OpenPopup_GameResult(GameResultInfo resultInfo)
    {
        OpenPopup(Popup_GameResult);
        Popup_GameResult.GetComponent<UIPopup_GameResult>().SetInfo(resultInfo);
    }

    public void OpenPopup_ChestOpen(FindChestResult ItemInfo, System.Action finishCallback = null)
    {
        // The popup beneath the chest screen is hidden and the gold and gem popup disabled while
        // the chest screen runs; the callback undoes both.
        MonoBehaviourSingleton<UIManager>.instance.SetEnableGoldGemPopup(false);

        if (currentPopup.Count > 0)
        {
            // The top is read before OpenPopup pushes the chest popup, so this hides the popup
            // that was open underneath.
            currentPopup[currentPopup.Count - 1].SetActive(false);
        }

        OpenPopup(Popup_ChestOpen);
        Popup_ChestOpen.GetComponent<UIPopup_ChestOpen>().OpenChest(ItemInfo, ()=>{
            // At callback time whatever is then on top of the stack is shown again.
            if (currentPopup.Count > 0)
            {
                currentPopup[currentPopup.Count - 1].SetActive(true);
            }
            // Here finishCallback runs before the gold and gem popup is re-enabled; the card
            // version below uses the opposite order.
            if (finishCallback != null)
            {
                finishCallback();
            }

            MonoBehaviourSingleton<UIManager>.instance.SetEnableGoldGemPopup(true);
        });
    }

    public void OpenPopup_CardOpen(FindChestInfo ItemInfo, System.Action finish)
    {
        MonoBehaviourSingleton<UIManager>.instance.SetEnableGoldGemPopup(false);
        if (currentPopup.Count > 0)
        {
            currentPopup[currentPopup.Count - 1].SetActive(false);
        }
        OpenPopup(Pop_BuyCardItem);
        Pop_BuyCardItem.GetComponent<UIPopup_BuyCardItem>().OpenCard(ItemInfo, () => {
            if (currentPopup.Count > 0)
            {
                currentPopup[currentPopup.Count - 1].SetActive(true);
            }
            MonoBehaviourSingleton<UIManager>.instance.SetEnableGoldGemPopup(true);
            if (finish != null)
            {
                finish();
            }
        });
    }

    public void OpenPopup_Upgrade(int upgradeType, int upgradeItem)
    {
        OpenPopup(Pop_Upgrade);
        Pop_Upgrade.GetComponent<UIPopup_Upgrade>().OpenPopup(upgradeType,upgradeItem);
    }

    public void OpenPopup_Notice(UIPopupOKStype type, int stringCode, System.Action<int> callback = null)
    {
        OpenPopup(Pop_Notice);
        Pop_Notice.GetComponent<UIPopup_Notice>().Open(type, stringCode, callback);
    }

    public void OpenPopup_Probabilities()
    {
        OpenPopup(Pop_Probabilities);
    }

    public void OpenPopup_Ranking()
    {
        OpenPopup(Pop_Rank);
        Pop_Rank.GetComponent<UIPopup_Ranking>().ShowRankData();
    }

    public void OpenPopup_ChangeNickName()
    {
        OpenPopup(Pop_ChangeNickName);
        Pop_ChangeNickName.GetComponent<UIPopup_ChangeNickName>().Open();
    }

    public void OpenPopup_NewSeason(int rank)
    {
        OpenPopup(Pop_NewSeason);
        Pop_NewSeason.GetComponent<UIPopup_NewSeason>().Open(rank);
    }

    /// <summary>
    /// An index of childCount puts an object last. Moving the background to the end and then the
    /// popup after it leaves the popup last, so Unity UI draws it above the background and every
    /// earlier popup.
    /// </summary>
    private void OpenPopup(GameObject popup,bool showGoldGem = false)
    {
        PopupBG.SetActive(true);
        popup.SetActive(true);
        currentPopup.Add(popup);

        MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(showGoldGem);

        PopupBG.transform.SetSiblingIndex(gameObject.transform.childCount);
        popup.transform.SetSiblingIndex(gameObject.transform.childCount);
    }

    /// <summary>
    /// Returns true when a popup was closed or when a back press was refused; returns false only if
    /// nothing was open.
    /// </summary>
    public bool ClosePopup(bool backButton=false)
    {
        bool close = false;
        if (currentPopup.Count > 0)
        {
            if(backButton == true)
            {
                // A back press on the chest, card or upgrade screen closes nothing and returns
                // true, so the press still counts as handled.
                if (currentPopup[currentPopup.Count - 1] == Popup_ChestOpen || currentPopup[currentPopup.Count - 1] == Pop_BuyCardItem || currentPopup[currentPopup.Count -1] == Pop_Upgrade)
                {// 포획창 , 카드 구매창
                    return true;
                } 
            }
            currentPopup[currentPopup.Count - 1].SetActive(false);
            currentPopup.RemoveAt(currentPopup.Count - 1);
            close = true;
        }

        if (currentPopup.Count > 0)
        {
            // While popups remain open, the background moves to just before the top popup of
            // the stack: if that popup sits at index 3, the background goes to 2.
            int i = currentPopup[currentPopup.Count - 1].transform.GetSiblingIndex();
            PopupBG.transform.SetSiblingIndex(i - 1);
        }
        else
        {
            // With the stack empty, the background is turned off and the gold and gem display is
            // shown again, whatever the popups had set.
            PopupBG.SetActive(false);
            MonoBehaviourSingleton<UIManager>.instance.ShowGoldGem(true);
        }

        return close;
    }


    public void ShowLoadingUI(bool enable)
    {
        Pop_Loading.SetActive(enable);
    }

    public void UpdateRankMyInfo(string userKey)
    {
        Pop_Rank.GetComponent<UIPopup_Ranking>().UpdateMyInfo(userKey);
    }
}
