/*
 * Shows the shop with two tabs: chest products built from the shop table, and a set of card slots
 * refreshed on a timer. InitList creates the item objects once. Each time the popup is enabled,
 * the chest items are refreshed and SetCardList fills the card slots. SetCardList starts
 * StartWait, which counts down to the next refresh and then calls SetCardList again, so the card
 * list stays in step with the saved refresh time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_ChestShop : UIPopup
{
	[SerializeField]
	private GameObject chestList;

	[SerializeField]
	private GameObject cardList;

	[SerializeField]
	private Image chestTab;

	[SerializeField]
	private Image cardTab;

	[SerializeField]
	private GameObject contentsParent;

	[SerializeField]
	private GameObject contentsParent2;

	[SerializeField]
	private GameObject listItem;

	[SerializeField]
	private GameObject cardRefreshInfo;

	[SerializeField]
	private Text cardRefreshRemainTime;

	[SerializeField]
	private Color defaultTabColor;

	[SerializeField]
	private Color selectTabColor;

	private bool startTimer;

	private float waitTimesecond;

	private double pauseTime;

	private double pausedTime;

	private List<UIScrollItem_ChestShopItem> itemList = new List<UIScrollItem_ChestShopItem>();

	private List<UIScrollItem_ChestShopItem> cardItemList = new List<UIScrollItem_ChestShopItem>();

	/// <summary>
	/// Hides any button named Button_Prob among the popup's buttons.
	/// </summary>
	private void Start()
	{
		Button[] buttons = transform.GetComponentsInChildren<Button>();
		for (int i = 0; i < buttons.Length; i++)
		{
			Debug.Log("商店=" + buttons[i].name);
			if (buttons[i].name == "Button_Prob")
			{
				buttons[i].gameObject.SetActive(false);
			}
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Only products with Category 1 go into the chest tab. The remove-ads product is left out once
	/// GetBuyRemoveAdsState returns 1. Card slots are created inactive, as many as GameConfig's
	/// card slot amount, and are filled later by SetCardList.
	/// </summary>
	public void InitList()
	{
		foreach (KeyValuePair<int, TableChestShopInfo> chestShopProduct in MonoBehaviourSingleton<TableManager>.instance.ChestShopProductList)
		{
			if (chestShopProduct.Value.Category == 1)
			{
				Debug.Log(" Remove Ads Check " + Immortal<UserDataManager>.instance.GetBuyRemoveAdsState() + " " + chestShopProduct.Value.ItemType);
				if (Immortal<UserDataManager>.instance.GetBuyRemoveAdsState() != 1 || chestShopProduct.Value.ItemType != GameObjectType.removeAds)
				{
					GameObject chestItem = Instantiate(listItem);
					chestItem.transform.SetParent(contentsParent.transform);
					chestItem.GetComponent<UIScrollItem_ChestShopItem>().InitItem(chestShopProduct.Value);
					itemList.Add(chestItem.GetComponent<UIScrollItem_ChestShopItem>());
					chestItem.transform.localPosition = Vector3.zero;
					chestItem.transform.localScale = Vector3.one;
					chestItem.SetActive(true);
				}
			}
		}
		for (int i = 0; i < MonoBehaviourSingleton<GameConfig>.instance.GetCardSlotAmount; i++)
		{
			GameObject cardItem = Instantiate(listItem);
			cardItem.transform.SetParent(contentsParent2.transform);
			cardItemList.Add(cardItem.GetComponent<UIScrollItem_ChestShopItem>());
			cardItem.transform.localPosition = Vector3.zero;
			cardItem.transform.localScale = Vector3.one;
			cardItem.SetActive(false);
		}
	}

	/// <summary>
	/// Only items that are active in the hierarchy get RefreshItem.
	/// </summary>
	public void OnEnable()
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].gameObject.activeInHierarchy)
			{
				itemList[i].RefreshItem();
			}
		}
		SetCardList();
	}

	public void OnChest()
	{
		chestList.SetActive(true);
		cardList.SetActive(false);
		chestTab.color = selectTabColor;
		cardTab.color = defaultTabColor;
		cardRefreshInfo.SetActive(false);
		for (int i = 0; i < itemList.Count; i++)
		{
			if (itemList[i].gameObject.activeInHierarchy)
			{
				itemList[i].RefreshItem();
			}
		}
	}

	public void OnCard()
	{
		chestList.SetActive(false);
		cardList.SetActive(true);
		chestTab.color = defaultTabColor;
		cardTab.color = selectTabColor;
		cardRefreshInfo.SetActive(true);
	}

	/// <summary>
	/// The time left is the saved refresh time plus the configured interval minus the current time.
	/// When it is zero or less, the saved card list is regenerated and the time is recomputed.
	/// </summary>
	public void SetCardList()
	{
		int remainTime = Immortal<UserDataManager>.instance.GetShopCardRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetCardRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		if (remainTime <= 0)
		{
			Immortal<UserDataManager>.instance.SetShopCardList();
			remainTime = Immortal<UserDataManager>.instance.GetShopCardRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetCardRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		}
		Dictionary<int, TableChestShopInfo> chestShopProductList = MonoBehaviourSingleton<TableManager>.instance.ChestShopProductList;
		List<UserShopCardInfo> shopCardList = Immortal<UserDataManager>.instance.GetShopCardList();
		// Cards map to slots by position, so the saved list must not be longer than the slots
		// InitList created. A card number missing from the product table leaves its slot
		// unchanged.
		for (int i = 0; i < shopCardList.Count; i++)
		{
			if (chestShopProductList.ContainsKey(shopCardList[i].cardNo))
			{
				TableChestShopInfo cardInfo = chestShopProductList[shopCardList[i].cardNo];
				cardItemList[i].InitItem(cardInfo);
				cardItemList[i].gameObject.SetActive(true);
			}
		}
		// The first slot is always marked as the free item.
		cardItemList[0].SetFreeItem();
		StartCoroutine(StartWait(remainTime));
	}

	/// <summary>
	/// Polls roughly sixty times a second. It measures elapsed time with TimeManager's game time
	/// rather than Unity's frame time, and redraws the label only when the whole-second value
	/// changes. For example, 3725 seconds shows 01:02:05. Once the count reaches zero, it calls
	/// SetCardList to refresh the cards and start a new countdown.
	/// </summary>
	private IEnumerator StartWait(int waitTime)
	{
		waitTimesecond = waitTime;
		int hour = (int)(waitTimesecond / 3600f);
		int min = (int)(waitTimesecond % 3600f / 60f);
		int sec = (int)(waitTimesecond % 60f);
		string remainTimeStr = "";
		// The label prefix comes from language table entry 428 in the current language, with "no
		// data" used when that entry is missing.
		LanguageInfo languageWord = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(428, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (languageWord != null)
		{
			remainTimeStr = languageWord.Text;
			cardRefreshRemainTime.fontSize = languageWord.FontSize;
		}
		else
		{
			remainTimeStr = "no data";
		}
		cardRefreshRemainTime.text = remainTimeStr + $"{hour:D2}" + ":" + $"{min:D2}" + ":" + $"{sec:D2}";
		int currentTime = waitTime;
		float time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
		while (true)
		{
			yield return new WaitForSeconds(0.0166666f);
			float deltaTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - time;
			time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
			waitTimesecond -= deltaTime;
			if ((int)waitTimesecond != currentTime)
			{
				hour = (int)(waitTimesecond / 3600f);
				min = (int)(waitTimesecond % 3600f / 60f);
				sec = (int)(waitTimesecond % 60f);
				cardRefreshRemainTime.text = remainTimeStr + $"{hour:D2}" + ":" + $"{min:D2}" + ":" + $"{sec:D2}";
			}
			currentTime = (int)waitTimesecond;
			if (currentTime <= 0)
			{
				break;
			}
		}
		SetCardList();
	}
}
