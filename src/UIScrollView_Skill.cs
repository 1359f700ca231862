/*
 * A scrolling list of the user's skills built on the shared scroll view base. InitList creates one
 * item per skill, using each skill's first level row. OnEnable refreshes the items, keeps only
 * owned (visible) ones, and re-announces the current selection. Selection and equipping act on the
 * selected item and send SkillChange messages through UIManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollView_Skill : UIScrollViewBase
{
	private List<UIScrollItem_Skill> itemList = new List<UIScrollItem_Skill>();
	private List<UIScrollItem_Skill> activeItemList = new List<UIScrollItem_Skill>();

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
		foreach(KeyValuePair<int, List<TableSkillInfo>> kv in MonoBehaviourSingleton<TableManager>.instance.SkillList)
		{
			GameObject it = GameObject.Instantiate(item);
			it.transform.SetParent(contentsParent.transform);
			it.transform.localPosition = Vector3.zero;
			it.transform.localScale = Vector3.one;
			// Index 0 of each skill's level list is used, so every list must have at least one
			// row.
			it.GetComponent<UIScrollItem_Skill>().InitItem(kv.Value[0]);
			it.SetActive(true);
			itemList.Add(it.GetComponent<UIScrollItem_Skill>());
		}
	}
	
	public void OnEnable()
	{
		for(int i=0;i<itemList.Count;i++)
		{
			itemList[i].RefreshItem();
		}

		activeItemList.Clear();
		for(int i=0;i<itemList.Count;i++)
		{
			// Unowned skills have hidden themselves in RefreshItem. Only visible items count
			// toward totalItemCount and the selection index.
			if(itemList[i].gameObject.activeSelf)
				activeItemList.Add(itemList[i]);
		}
		
		totalItemCount = activeItemList.Count;

		// selectIndex is reapplied to the rebuilt list, so if ownership changed it may now point
		// at a different skill.
		if(selectIndex >= 0)
		{
			UIMessage msg = new UIMessage();
			msg.messageID = UIMessageDefine.SkillChange;
			msg.param1 = activeItemList[selectIndex].GetSkillIndex();
			MonoBehaviourSingleton<UIManager>.instance.OnMessage(msg);
		}
	}

	public int GetCurrentSelectSkillIndex()
	{
		if(selectItem != null)
			return selectItem.GetComponent<UIScrollItem_Skill>().GetSkillIndex();
		
		// Skill index 1 is returned when nothing is selected.
		return 1;
	}
	
	protected override void ChangeSelectItem(int idx)
	{
		if(idx == -1)
			return;

		selectIndex = idx;
		
		if(selectItem != null)
			selectItem.GetComponent<UIScrollItem_Skill>().SetSelect(false);	

		activeItemList[selectIndex].SetSelect(true);
		selectItem = activeItemList[selectIndex].gameObject;
		UIMessage msg = new UIMessage();
		msg.messageID = UIMessageDefine.SkillChange;
		msg.param1 = activeItemList[selectIndex].GetSkillIndex();
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(msg);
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

	/// <summary>
	/// At most one visible skill is detached from this character: the first one attached to it,
	/// unless that is the selected item. The selected skill is then equipped, and selectItem must
	/// not be null.
	/// </summary>
	public void EquipSkill(int characterIndex)
	{
		for(int i=0;i<activeItemList.Count;i++)
		{
			if(activeItemList[i].GetAttachCharacterIndex() == characterIndex)
			{
				if(selectItem != activeItemList[i].gameObject)
				{
					activeItemList[i].EquipCancel();
				}
				break;
			}
		}
		selectItem.GetComponent<UIScrollItem_Skill>().Equip(characterIndex);
	}
}
