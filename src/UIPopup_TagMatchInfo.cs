/*
 * Builds the tag match reward list once from the reward table and refreshes every entry whenever
 * the popup becomes active.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopup_TagMatchInfo : UIPopup
{
    private List<UIScrollItem_TagMatchReward> itemList = new List<UIScrollItem_TagMatchReward>();

    [SerializeField] GameObject contentsParent;

    [SerializeField] GameObject item;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitList()
    {
        GameObject uiItem;
        // One copy of the item template is made for each reward entry; each call appends and never
        // clears earlier copies.
        foreach(var kv in MonoBehaviourSingleton<TableManager>.instance.TagMatchRewardList)
        {
            uiItem = Instantiate(item);
            uiItem.transform.SetParent(contentsParent.transform);
            uiItem.transform.localPosition = Vector3.zero;
            uiItem.transform.localScale = Vector3.one;
            
            uiItem.GetComponent<UIScrollItem_TagMatchReward>().InitItem(kv.Value);
            uiItem.SetActive(true);
            itemList.Add(uiItem.GetComponent<UIScrollItem_TagMatchReward>());
        }
    }

    /// <summary>
    /// Runs on every activation; until InitList has filled the list it does nothing.
    /// </summary>
    public void OnEnable()
    {
        for(int i =0; i < itemList.Count; i++)
        {
            itemList[i].RefreshItem();
        }
    }
}
