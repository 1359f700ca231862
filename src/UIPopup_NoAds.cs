/*
 * Sells ad removal. Awake clones the Android goods template under goodsBase, and SetInfo fills the
 * price label from the store or, failing that, from the product table. OnBuy starts the purchase
 * and closes the popup as soon as the call returns. The reward is granted only inside the purchase
 * callback, and only when it reports result 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_NoAds : UIPopup
{
    [SerializeField] Text price;
    [SerializeField] GameObject goodsBase;
    [SerializeField] GameObject goodsAND;
    [SerializeField] GameObject goodsIOS;

    void Awake()
    {
        // The clone gets a zero local position and unit scale, so it sits at goodsBase's origin
        // whatever its prefab transform was. goodsIOS is never cloned here.
        GameObject newItem = GameObject.Instantiate(goodsAND);
        newItem.SetActive(true);
        newItem.transform.SetParent(goodsBase.transform);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetInfo()
    {
        string priceInfo = MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.GetPriceInfo(UnityInApp.InAppPurchase.kProductID_RemoveAds);
        // A null store price falls back to the table's Price1. If the table entry is also null,
        // the label keeps whatever text it had.
        if (priceInfo != null)
        {
            price.text = priceInfo;
        }
        else
        {
            //獲取預設值
            var info = MonoBehaviourSingleton<TableManager>.instance.RemoveAdsProductInfo;
            if (info != null)
                price.text = info.Price1.ToString();
        }
    }

    public void OnBuy()
    {
        //購買

        MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.BuyRemoveAds((int result, string product) =>
        {
            if (result == 1)
            {
                // State 1 marks ads as removed. Each successful purchase also adds 100 gems and
                // 5000 gold, and the shown counters are raised by the same amounts.
                Immortal<UserDataManager>.instance.SetBuyRemoveAdsState(1);
                ///item 增加
                Immortal<UserDataManager>.instance.AddGem(100);
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(100);
                Immortal<UserDataManager>.instance.AddGold(5000);
                MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(5000);
            }
        });
        // Runs right after BuyRemoveAds returns, without waiting for the purchase result; the
        // reward code above does not need the popup to be open.
        OnClosePopup();
    }
}
