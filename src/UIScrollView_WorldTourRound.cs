/*
 * A vertical list of world tour rounds built on the shared scroll view base. InitList creates one
 * item for every table round, and all of them count toward totalItemCount. Selecting a round sends
 * its number and whether it can start to UIManager. SetRoundPosition scrolls the content so a
 * chosen round sits at the view's center and marks it selected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIScrollView_WorldTourRound : UIScrollViewBase {

	private List<UIScrollItem_WorldTourRound> itemList = new List<UIScrollItem_WorldTourRound>();

	void Start()
	{
		base.Start();
	}
	
	void Update ()
	{
		base.Update();
	}
	
	public void InitList()
	{
		foreach(KeyValuePair<int, TableWorldTourInfo> kv in MonoBehaviourSingleton<TableManager>.instance.WorldTourList)
		{
			GameObject it = GameObject.Instantiate(item);
			it.transform.SetParent(contentsParent.transform);
			it.transform.localPosition = Vector3.zero;
			it.transform.localScale = Vector3.one;
			it.GetComponent<UIScrollItem_WorldTourRound>().InitItem(kv.Value);
			it.SetActive(true);
			itemList.Add(it.GetComponent<UIScrollItem_WorldTourRound>());
		}

		totalItemCount = itemList.Count;
	}
	
	public void OnEnable()
	{
		// Refreshing re-evaluates each round against the user's current round, for example after a
		// round is cleared.
		if(itemList.Count > 0)
		{
			for(int i=0;i<itemList.Count;i++)
			{
				itemList[i].RefreshItem();
			}
		}
	}

	protected override GameObject GetSelectItem(int index)
	{
		if(index >= 0 && index < itemList.Count)
		{
			if(!itemList[index].gameObject.activeSelf)
				return null;
			return itemList[index].gameObject;
		}
		return null;
	}
	
	protected override void ChangeSelectItem(int idx)
	{
		if(idx == -1)
			return;

		selectIndex = idx;

		if(selectItem != null)
			selectItem.GetComponent<UIScrollItem_WorldTourRound>().SetSelect(false);	
		
		itemList[selectIndex].SetSelect(true);
		selectItem = itemList[selectIndex].gameObject;
		
		UIMessage msg = new UIMessage();
		msg.messageID = UIMessageDefine.WorldTourRoundChange;
		msg.param1 = itemList[selectIndex].GetRoundNo();
		// param2 is 1 only for the selected current round, as computed by IsGameStart.
		msg.param2 = itemList[selectIndex].IsGameStart();
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(msg);
	}
	
	public void SetRoundPosition(int round, int offset)
	{
		StartCoroutine(SetCurrentRoundPosition(round, offset));
	}
	
	IEnumerator SetCurrentRoundPosition(int round, int offset)
	{
		// Positions are read only after the frame ends.
		yield return new WaitForEndOfFrame();
		
		UIScrollItem_WorldTourRound scrollItem = null;
		// A round beyond the table's maximum focuses the last item. Otherwise the item numbered
		// round+offset is used, so round 5 with offset -1 picks round 4. If no item matches, the
		// view is left unmoved.
		if(round > MonoBehaviourSingleton<TableManager>.instance.GetMaxWorldTourRoundNo())
		{
			scrollItem = itemList[itemList.Count-1];
		}
		else
		{
			for(int i=0;i<itemList.Count;i++)
			{
				if(itemList[i].GetRoundNo() == round+offset)
				{
					scrollItem = itemList[i];
					break;
				}
			}
		}
		
		if(scrollItem != null)
		{
			Vector3 pos = contentsParent.transform.position;
			// The content shifts by the vertical gap between the center marker and the item. With
			// the center at y 0 and the item at y -300, the content moves up by 300.
			float dest = contentsCenter.transform.position.y - scrollItem.gameObject.transform.position.y;
			pos.y += dest;
			contentsParent.transform.position = pos;
			scrollItem.SetSelect(true);
		}
	}

	public GameObject GetStartEnableRound()
	{
		// Returns the item at the current selection index, or null when the index is out of range.
		if(selectIndex >= 0 && selectIndex < itemList.Count)
			return itemList[selectIndex].gameObject;
		return null;
	}
}
