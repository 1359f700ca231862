/*
 * A scrolling character picker built on the shared scroll view base. InitList creates one item per
 * character table entry. OnEnable refreshes them and rebuilds the list of visible items. The base
 * class's selectIndex and totalItemCount refer to that visible list. Selection changes highlight
 * and scale the chosen item and announce its character and slot through UIManager messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollView_Character : UIScrollViewBase
{
	/// <summary>
	/// itemList holds every created item. activeItemList holds only those still visible after the
	/// last refresh, and all index-based methods here use it.
	/// </summary>
	private List<UIScrollItem_Character> itemList = new List<UIScrollItem_Character>();
	private List<UIScrollItem_Character> activeItemList = new List<UIScrollItem_Character>();
	
	void Start()
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		base.Update();
	}
	
	public void InitList()
	{
		foreach(KeyValuePair<int, TableCharacterInfo> kv in MonoBehaviourSingleton<TableManager>.instance.CharacterList)
		{
			GameObject it = GameObject.Instantiate(item);
			it.transform.SetParent(contentsParent.transform);
			it.transform.localPosition = Vector3.zero;
			it.transform.localScale = Vector3.one;
			// The slot index given to each item is its creation order in the table enumeration.
			it.GetComponent<UIScrollItem_Character>().InitItem(itemList.Count, kv.Value);
			it.SetActive(true);
			itemList.Add(it.GetComponent<UIScrollItem_Character>());
		}
	}
	
	public void OnEnable()
	{
        base.OnEnable();
	
		// Items may hide themselves during RefreshItem. The visible list is therefore rebuilt only
		// after every refresh has finished.
		for(int i=0;i<itemList.Count;i++)
		{
			itemList[i].RefreshItem();
		}

		activeItemList.Clear();
		for(int i=0;i<itemList.Count;i++)
		{
			if(itemList[i].gameObject.activeSelf)
				activeItemList.Add(itemList[i]);
		}
		
		totalItemCount = activeItemList.Count;
	}
	
	public int GetCurrentSelectCharacterIndex()
	{
		if(selectItem != null)
			return selectItem.GetComponent<UIScrollItem_Character>().GetCharacterIndex();
		
		// Character index 1 is returned when nothing is selected.
		return 1;
	}
	
	public int GetCurrentSelectSlotIndex()
	{
		if(selectItem != null)
			return selectItem.GetComponent<UIScrollItem_Character>().GetSlotIndex();
		
		// Slot -1 means nothing is selected.
		return -1;
	}
	
	protected override void ChangeSelectItem(int idx)
	{
		// An index of -1 is ignored and leaves the current selection as it is.
		if(idx == -1)
			return;

		selectIndex = idx;

		if(selectItem != null)
		{
			selectItem.GetComponent<UIScrollItem_Character>().SetSelect(false);
			selectItem.GetComponent<UIScrollItem_Character>().SetScale(false);
		}
			
		activeItemList[selectIndex].SetScale(true);
		activeItemList[selectIndex].SetSelect(true);
		selectItem = activeItemList[selectIndex].gameObject;

		// Tells UIManager which character (param1) and slot (param2) are now selected.
		UIMessage msg = new UIMessage();
		msg.messageID = UIMessageDefine.CurrentCharacterSelect;
		msg.param1 = activeItemList[selectIndex].GetCharacterIndex();
		msg.param2 = activeItemList[selectIndex].GetSlotIndex();
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(msg);
	}
	
	public void SelectItem()
	{
		selectItem.GetComponent<UIScrollItem_Character>().SetSelect(true);
	}
	
	/// <summary>
	/// slotIdx is a position in the visible list, not in the full item list.
	/// </summary>
	public void SelectItemP1(int slotIdx, bool enable, string no)
	{
		activeItemList[slotIdx].SelectItemP1(enable, no);
	}

	public void SelectItemP2(int slotIdx, bool enable)
	{
		activeItemList[slotIdx].SelectItemP2(enable);
	}

	public int GetCharacterIndex(int slotIdx)
	{
		return activeItemList[slotIdx].GetCharacterIndex();
	}

	protected override GameObject GetSelectItem(int index)
	{
		if(index >= 0 && index < activeItemList.Count)
		{
			if(!activeItemList[index].gameObject.activeSelf)
				return null;
			return activeItemList[index].gameObject;
		}
		return null;
	}

	public void RefreshCurrentItem()
	{
		selectItem.GetComponent<UIScrollItem_Character>().RefreshItem();
		selectItem.GetComponent<UIScrollItem_Character>().SetScale(true);
	}

	/// <summary>
	/// Clears both player markers on every item, including hidden ones.
	/// </summary>
	public void Reset()
	{
		for(int i=0;i<itemList.Count;i++)
		{
			itemList[i].SelectItemP1(false, "");
			itemList[i].SelectItemP2(false);
		}
	}
}
