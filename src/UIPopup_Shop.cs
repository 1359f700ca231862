/*
 * Builds the shop list once from the product table and re-prices every entry each time the shop is
 * opened with a price type. InitList must run before Open, or Open has no entries to refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopup_Shop : UIPopup
{
    private List<UIScrollItem_ShopItem> itemList = new List<UIScrollItem_ShopItem>();

    [SerializeField] GameObject contentsParent;

    [SerializeField] GameObject item;

    [SerializeField] GameObject Gold;
    [SerializeField] GameObject Target;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Adds one copy of the item template for each product entry, and never clears earlier copies,
    /// so each call appends another full set.
    /// </summary>
    public void InitList()
    {
        GameObject uiItem;
        foreach(var kv in MonoBehaviourSingleton<TableManager>.instance.ShopProductList)
        {
            uiItem = Instantiate(item);
            uiItem.transform.SetParent(contentsParent.transform);
            // SetParent keeps the world position by default, so local position and scale are reset
            // to fit the copy into the content layout.
            uiItem.transform.localPosition = Vector3.zero;
            uiItem.transform.localScale = Vector3.one;
            
            uiItem.GetComponent<UIScrollItem_ShopItem>().InitItem(kv.Value);
            uiItem.SetActive(true);
            itemList.Add(uiItem.GetComponent<UIScrollItem_ShopItem>());
        }
    }

    public void Open(ItemPriceType type)
    {
        for(int i =0; i < itemList.Count; i++)
        {
            itemList[i].RefreshItem(type);
        }
    }
}
