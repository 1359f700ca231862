/*
 * Keeps a fixed pool of ten character items for the ready lineup. getItemList holds free, hidden
 * items, and currentItemList holds the shown ones in lineup order. InitList must run first to
 * create the pool. AddItem and RemoveItem then move items between the two lists, and ResetList
 * returns every item to the free list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollView_CharacterReady : MonoBehaviour {

	private List<UIScrollItem_Character> itemList = new List<UIScrollItem_Character>();
	private List<UIScrollItem_Character> getItemList = new List<UIScrollItem_Character>();
	private List<UIScrollItem_Character> currentItemList = new List<UIScrollItem_Character>();

	[SerializeField]
	private GameObject contentsParent;
	[SerializeField]
	private GameObject item;
	
	/// <summary>
	/// Counts adds minus removes but is not read in this class.
	/// </summary>
	int currentIndex = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitList()
	{
		// The pool size is fixed at ten. An eleventh AddItem without a removal would find
		// getItemList empty, and indexing it would throw.
		for(int i=0;i<10;i++)
		{
			GameObject it = GameObject.Instantiate(item);
			it.transform.SetParent(contentsParent.transform);
			it.transform.localPosition = Vector3.zero;
			it.transform.localScale = Vector3.one;
			it.SetActive(false);
			itemList.Add(it.GetComponent<UIScrollItem_Character>());
			getItemList.Add(itemList[itemList.Count-1]);
		}
	}

	public void ResetList()
	{
		getItemList.Clear();
		for(int i=0;i<itemList.Count;i++)
		{
			itemList[i].gameObject.SetActive(false);
			getItemList.Add(itemList[i]);
		}
		currentItemList.Clear();
	}

	public void AddItem(int characterIndex)
	{
		TableCharacterInfo charInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[characterIndex];
		// Always takes the first free item. Its slot index and sibling position equal the current
		// lineup length, so on-screen order matches the list order.
		UIScrollItem_Character item = getItemList[0];
		getItemList.RemoveAt(0);
		item.GetComponent<UIScrollItem_Character>().InitItem(currentItemList.Count, charInfo);
		item.gameObject.SetActive(true);
		item.transform.SetSiblingIndex(currentItemList.Count);
		currentItemList.Add(item);
		currentIndex++;
	}

	public void RemoveItem(int slotIndex)
	{
		UIScrollItem_Character item = currentItemList[slotIndex];
		item.gameObject.SetActive(false);
		// The removed item is hidden and moved after the remaining items. Later items shift down
		// one place in currentItemList.
		item.transform.SetSiblingIndex(getItemList.Count);
		currentItemList.RemoveAt(slotIndex);
		getItemList.Add(item);
		currentIndex--;
	}

	public int GetSelectItemCount()
	{
		return currentItemList.Count;
	}
}
