/*
 * Drives one row of a shop scroll list that offers either chests (Category 1) or single cards
 * (Category 2). InitItem, and later RefreshItem, read a TableChestShopInfo row and the player's
 * saved state from UserDataManager, then switch on the serialized child objects to show the
 * free/ad panel, the inventory panel (gold or gem buy and open), or the in-app panel. Button
 * handlers spend currency or use up owned chests through UserDataManager, then pass the reward to
 * OpenChest or OpenCard, which write player data and open the result popup. While a free chest is
 * on cooldown, a coroutine counts the remaining seconds down on screen, then adds one chest and
 * calls RefreshItem. InitItem must run first, because every other member reads info without a null
 * check.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Module.UnityAnalyticsHelper;

public class UIScrollItem_ChestShopItem : MonoBehaviour
{
	/// <summary>
	/// Parent handed to UIGoodsList.SetGoodsItem; the object that call returns is kept in
	/// createGoods.
	/// </summary>
	[SerializeField] private GameObject		Goods;
	[SerializeField] private Text			ItemName;

	// free
	[SerializeField] private GameObject		freeItem;
	[SerializeField] private Text			freeTimeRemain;
	[SerializeField] private Text			freeChest;
    [SerializeField] private Text			freeItemAmount;
	[SerializeField] private GameObject		freebuttonEnable;
	[SerializeField] private GameObject		freebuttonEnableAds;
    [SerializeField] private GameObject		freebuttonDisable;
	[SerializeField] private GameObject		freebuttonAlready;

	// inventory
	[SerializeField] private GameObject		inventory;
	/// <summary>
	/// Shows the owned chest count; inventoryBuy holds either inventoryBuyOne (single price, used
	/// by cards) or inventoryBuyTwo (two price options, used by chests).
	/// </summary>
	[SerializeField] private GameObject		inventoryItem;
	[SerializeField] private GameObject		inventoryBuy;
	[SerializeField] private GameObject		inventoryBuyOne;
	[SerializeField] private GameObject		inventoryOpenEnable;
	/// <summary>
	/// Price and icon for the single-price layout, filled from Price1 and PriceType1 for cards.
	/// </summary>
	[SerializeField] private Text			inventoryBuyPrice;
    [SerializeField] private Image		    inventoryBuyPriceIcon;
	[SerializeField] private GameObject		inventoryBuyTwo;
	[SerializeField] private Text			inventoryAmount;
	[SerializeField] private Text			inventoryType;
	/// <summary>
	/// The 01 and 02 fields hold the table's first and second price options, which match
	/// OnBuyChest(1) and OnBuyChest(2).
	/// </summary>
	[SerializeField] private Text			inventoryBuyAmount01;
	[SerializeField] private Text			inventoryChest01;
	[SerializeField] private Text			inventoryBuyPrice01;
	[SerializeField] private Image			inventoryBuyPriceIcon01;
	[SerializeField] private Text			inventoryBuyAmount02;
	[SerializeField] private Text			inventoryChest02;
    [SerializeField] private Text			inventoryBuyPrice02;
    [SerializeField] private Image			inventoryBuyPriceIcon02;
	/// <summary>
	/// Shown instead of the buy buttons once GetShopCardState returns 1 for this product.
	/// </summary>
	[SerializeField] private GameObject		inventoryOpenAlready;

	/// <summary>
	/// In-app purchase panel, with a localized description and a store price.
	/// </summary>
	[SerializeField] private GameObject		nonconsumableItem;
    [SerializeField] private Text			nonconsumableItemDesc;
    [SerializeField] private Text			nonconsumableItemPrice;

	/// <summary>
	/// Table row set by InitItem; every handler branches on its Category, PriceType1 and ItemType.
	/// </summary>
	private TableChestShopInfo info;

    // gameObject
    private GameObject Item;

	/// <summary>
	/// Gate for OnOpenChest: true only while the shown owned count is above zero. InitItem,
	/// RefreshItem and RefreshChestInfo set it.
	/// </summary>
	private bool enableOpenChest;
	private bool setForceFreeItem = false;

	private bool startTimer = false;
	/// <summary>
	/// Seconds left on the free-chest countdown, kept as a float so StartWait can subtract
	/// fractional frame gaps.
	/// </summary>
	float waitTimesecond = 0;

	/// <summary>
	/// TimeManager time captured when the app pauses; pausedTime holds the span measured on resume.
	/// </summary>
	double pauseTime;
    double pausedTime;

	/// <summary>
	/// Goods object built by InitItem; OpenChest attaches it to the chest result, and for cards its
	/// UICard component receives the item id.
	/// </summary>
	private GameObject createGoods;
	/// <summary>
	/// Handle to the running countdown, kept so RefreshItem can stop it before starting a new one
	/// and only one countdown per row adds a chest.
	/// </summary>
	Coroutine waitCoroutine;

	/// <summary>
	/// Guard against re-entering OnOpenFreeChestAds; InitItem, RefreshItem, SetFreeItem and the ad
	/// result callbacks clear it.
	/// </summary>
	private bool showAdsFlag = false;

	void Start()
	{
	}
	
	void Update()
	{

	}

    /// <summary>
    /// Needs InitItem to have run first, since info is read directly.
    /// </summary>
    public int GetProductNo()
    {
        return info.ProductNo;
    }

	/// <summary>
	/// First-time layout for a row. It stores the row, sets the localized name, builds the goods
	/// view, then branches on Category and PriceType1. Unlike RefreshItem, it starts no countdown;
	/// free chests show a fixed placeholder time.
	/// </summary>
	public void InitItem(TableChestShopInfo info)
	{
		this.info = info;
		showAdsFlag = false;

		// Name is a language-table key. When no entry exists, the label shows "no data" and keeps
		// its current font size.
		LanguageInfo tableInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (tableInfo != null)
		{
			this.ItemName.text = tableInfo.Text;
			ItemName.fontSize = tableInfo.FontSize;
		}
		else
		{
			this.ItemName.text = "no data";
		}

		if (info.Category == 1 && info.PriceType1 == ItemPriceType.inapp) {
			createGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, info.Goods);
		} else {
			createGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, info.Goods);
		}

		// Owned count is 0 when the player has no chest record for this item.
		if (info.Category == 1) {
			int currentAmount = 0;
			UserChestInfo userChestInfo = Immortal<UserDataManager>.instance.GetUserChestInfo(info.Item);
			if (userChestInfo != null) {
				currentAmount = userChestInfo.amount;
			}

			// Chests priced in gold or gem show the owned count and an open button when at least
			// one is owned. Otherwise they show the two-option buy layout, e.g. Amount1 5 and
			// Price1 100 with PriceType1 gem give "x5", "100" and the gem icon.
			if (info.PriceType1 == ItemPriceType.gem || info.PriceType1 == ItemPriceType.gold) {
				freeItem.SetActive(false);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(true);

				LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(419, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if (langInfo != null)
				{
					inventoryType.text = langInfo.Text;
					inventoryType.fontSize = langInfo.FontSize;
					inventoryChest01.text = langInfo.Text;
					inventoryChest01.fontSize = langInfo.FontSize;
					inventoryChest02.text = langInfo.Text;
					inventoryChest02.fontSize = langInfo.FontSize;
				} else {
					inventoryType.text = "no data";
					inventoryChest01.text = "no data";
					inventoryChest02.text = "no data";
				}

				if (currentAmount > 0) {
					inventoryItem.SetActive(true);
					inventoryBuy.SetActive(false);
					inventoryOpenEnable.SetActive(true);
					inventoryAmount.text = "x" + currentAmount.ToString();

					enableOpenChest = true;
				} else {
					inventoryItem.SetActive(false);
					inventoryBuy.SetActive(true);
					inventoryBuyOne.SetActive(false);
					inventoryBuyTwo.SetActive(true);

					inventoryBuyAmount01.text = "x" + info.Amount1.ToString();
					inventoryBuyPrice01.text = info.Price1.ToString();

					// The icon changes only for gem or gold, so any other price type keeps the
					// sprite already set in the prefab.
					if (info.PriceType1 == ItemPriceType.gem) {
						inventoryBuyPriceIcon01.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
					}

					if (info.PriceType1 == ItemPriceType.gold) {
						inventoryBuyPriceIcon01.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
					}

					inventoryBuyAmount02.text = "x" + info.Amount2.ToString();
					inventoryBuyPrice02.text = info.Price2.ToString();

					if (info.PriceType2 == ItemPriceType.gem) {
						inventoryBuyPriceIcon02.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
					}

					if (info.PriceType2 == ItemPriceType.gold) {
						inventoryBuyPriceIcon02.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
					}

					enableOpenChest = false;
				}
			} else if (info.PriceType1 == ItemPriceType.showAds) {
				// When chests are already owned, only the labels change and the panel toggles are
				// left as they were.
				if (currentAmount > 0) {
					freeChest.gameObject.SetActive(false);
					freeTimeRemain.text = "";
					freeItemAmount.text = "x" + info.Amount1.ToString();
				} else {
					freeChest.gameObject.SetActive(true);
					freeItem.SetActive(true);
					nonconsumableItem.SetActive(false);
					inventory.SetActive(false);

					freebuttonEnable.SetActive(true);
					freebuttonDisable.SetActive(true);

					// Fixed placeholder; RefreshItem replaces it with the real countdown through
					// StartWait.
					freeTimeRemain.text = "01:00:00";
					freeItemAmount.text = "";
				}
			} else if (info.PriceType1 == ItemPriceType.inapp) {
				freeItem.SetActive(false);
				nonconsumableItem.SetActive(true);
				inventory.SetActive(false);

				LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if (langInfo != null)
				{
					nonconsumableItemDesc.text = langInfo.Text;
					nonconsumableItemDesc.fontSize = langInfo.FontSize;
				}
				else
				{
					nonconsumableItemDesc.text = "no data";
				}

				// Store price string for the remove-ads product; when the store returns null, the
				// table's Price1 is shown as a plain number.
				string price = MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.GetPriceInfo(UnityInApp.InAppPurchase.kProductID_RemoveAds);
				if (price != null)
				{
					nonconsumableItemPrice.text = price;
				}
				else
				{
					nonconsumableItemPrice.text = info.Price1.ToString();
				}
			}
		}
		
		// Card rows: a single item bought once per product, with ownership stored by
		// GetShopCardState.
		if (info.Category == 2) {
			if (info.PriceType1 == ItemPriceType.gem || info.PriceType1 == ItemPriceType.gold) {
				freeItem.SetActive(false);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(true);

				LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(420, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if (langInfo != null)
				{
					inventoryType.text = langInfo.Text;
					inventoryType.fontSize = langInfo.FontSize;
				}
				else
				{
					inventoryType.text = "no data";
				}

				inventoryItem.SetActive(true);
				inventoryOpenEnable.SetActive(false);

				inventoryAmount.text = "x" + info.Amount1.ToString();

				inventoryBuyPrice.text = info.Price1.ToString();

				if (info.PriceType1 == ItemPriceType.gem) {
					inventoryBuyPriceIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
				}

				if (info.PriceType1 == ItemPriceType.gold) {
					inventoryBuyPriceIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
				}

				// State 1 means the card for this product is already taken, so the buy buttons
				// hide and the "already" marker shows.
				if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1) {
					inventoryOpenAlready.SetActive(true);
					inventoryBuy.SetActive(false);
				} else {
					inventoryOpenAlready.SetActive(false);
					inventoryBuy.SetActive(true);
					inventoryBuyOne.SetActive(true);
					inventoryBuyTwo.SetActive(false);
				}
			} else if (info.PriceType1 == ItemPriceType.showAds) {
				freeItem.SetActive(true);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(false);

				freebuttonEnable.SetActive(true);
				freebuttonDisable.SetActive(true);

				freeTimeRemain.text = "01:00:00";
				freeItemAmount.text	= "x2";
			} else if (info.PriceType1 == ItemPriceType.inapp) {
				string price = MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.GetPriceInfo(UnityInApp.InAppPurchase.kProductID_RemoveAds);
				if (price != null)
				{
					nonconsumableItemPrice.text = price;
				}
				else
				{
					nonconsumableItemPrice.text = info.Price1.ToString();
				}
			}

			// Hands the item id to the card component that matches ItemType; other item types
			// leave the goods view unchanged.
			if (info.ItemType == GameObjectType.character)
			{
				createGoods.GetComponent<UICardCharacter>().SetInfo(info.Item);
			}
			else if (info.ItemType == GameObjectType.weapon)
			{
				createGoods.GetComponent<UICardWeapon>().SetInfo(info.Item);
			}
			else if (info.ItemType == GameObjectType.skill)
			{
				createGoods.GetComponent<UICardSkill>().SetInfo(info.Item);
			}
		}
	}

	/// <summary>
	/// Rebuilds the row from current player data. It is called again after purchases and when a
	/// countdown ends. It first resets scale and turns off the open and "already" markers, so each
	/// branch only turns on what applies. It adds two things InitItem lacks: live cooldown handling
	/// for free chests, and hiding the whole row once remove-ads is owned.
	/// </summary>
	public void RefreshItem()
	{
		showAdsFlag = false;
		gameObject.transform.localScale = Vector3.one;

		LanguageInfo tableInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (tableInfo != null)
		{
			this.ItemName.text = tableInfo.Text;
			ItemName.fontSize = tableInfo.FontSize;
		}
		else
		{
			this.ItemName.text = "no data";
		}

		// refresh button
		inventoryOpenEnable.SetActive(false);
		inventoryOpenAlready.SetActive(false);
        freebuttonAlready.SetActive(false);

		// Owned chests are counted again here, because opening or buying may have changed the
		// count since the last layout.
		if (info.Category == 1) {
			int currentAmount = 0;
			UserChestInfo userChestInfo = Immortal<UserDataManager>.instance.GetUserChestInfo(info.Item);
			if (userChestInfo != null) {
				currentAmount = userChestInfo.amount;
			}

			if (info.PriceType1 == ItemPriceType.gem || info.PriceType1 == ItemPriceType.gold) {
				freeItem.SetActive(false);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(true);

				LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(419, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if (langInfo != null)
				{
					inventoryType.text = langInfo.Text;
					inventoryType.fontSize = langInfo.FontSize;
					inventoryChest01.text = langInfo.Text;
					inventoryChest01.fontSize = langInfo.FontSize;
					inventoryChest02.text = langInfo.Text;
					inventoryChest02.fontSize = langInfo.FontSize;
				} else {
					inventoryType.text = "no data";
					inventoryChest01.text = "no data";
					inventoryChest02.text = "no data";
				}

				if (currentAmount > 0) {
					inventoryItem.SetActive(true);
					inventoryBuy.SetActive(false);
					inventoryOpenEnable.SetActive(true);
					inventoryAmount.text = "x" + currentAmount.ToString();

					enableOpenChest = true;
				} else {
					inventoryItem.SetActive(false);
					inventoryBuy.SetActive(true);
					inventoryOpenEnable.SetActive(false);
					inventoryBuyOne.SetActive(false);
					inventoryBuyTwo.SetActive(true);

					inventoryBuyAmount01.text = "x" + info.Amount1.ToString();
					inventoryBuyPrice01.text = info.Price1.ToString();

					if (info.PriceType1 == ItemPriceType.gem) {
						inventoryBuyPriceIcon01.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
					}

					if (info.PriceType1 == ItemPriceType.gold) {
						inventoryBuyPriceIcon01.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
					}

					inventoryBuyAmount02.text = "x" + info.Amount2.ToString();
					inventoryBuyPrice02.text = info.Price2.ToString();

					if (info.PriceType2 == ItemPriceType.gem) {
						inventoryBuyPriceIcon02.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
					}

					if (info.PriceType2 == ItemPriceType.gold) {
						inventoryBuyPriceIcon02.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
					}

					enableOpenChest = false;
				}
			} else if (info.PriceType1 == ItemPriceType.showAds) {
				// A free chest that is already owned is shown with the inventory open button, the
				// same as bought chests, so the player opens it through OnOpenChest.
				if (currentAmount > 0) {
					freeItem.SetActive(false);
					inventory.SetActive(true);
					inventoryItem.SetActive(true);
					inventoryBuy.SetActive(false);
					inventoryOpenEnable.SetActive(true);
					inventoryAmount.text = "x" + currentAmount.ToString();

					enableOpenChest = true;
				} else {
					nonconsumableItem.SetActive(false);
					inventory.SetActive(false);
					freeItem.SetActive(true);

					// Cooldown left = last claim time + configured refresh interval - now.
					// StartWait treats it as seconds. E.g. claim at 1000, interval 3600, now 2000
					// gives 2600, so the countdown runs; at now 4600 it is 0 and the chest can be
					// claimed.
					int remainTime = Immortal<UserDataManager>.instance.ShopChestRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetChestRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();

					// Cooldown over: only the plain claim button is shown, wired to
					// OnOpenFreeChest, with the chest label and the amount Amount1.
					if (remainTime <= 0) {
						freeChest.gameObject.SetActive(true);

						LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(419, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
						if (langInfo != null)
						{
							freeChest.text = langInfo.Text;
							freeChest.fontSize = langInfo.FontSize;
						}
						else
						{
							freeChest.text = "no data";
						}

						freebuttonEnable.SetActive(true);
						freebuttonEnableAds.SetActive(false);
						freebuttonDisable.SetActive(false);

						freeTimeRemain.text = "";
						freeItemAmount.text = "x" + info.Amount1.ToString();
					} else {
						freeChest.gameObject.SetActive(false);

						// During cooldown, state 0 offers the ad button; any other state shows the
						// disabled button until the timer ends.
						if (Immortal<UserDataManager>.instance.IsOpenFreeChestState == 0) {
							freebuttonEnableAds.SetActive(true);
							freebuttonEnable.SetActive(false);
							freebuttonDisable.SetActive(false);
						} else {
							freebuttonEnableAds.SetActive(false);
							freebuttonEnable.SetActive(false);
							freebuttonDisable.SetActive(true);
						}

						freeItemAmount.text = "";

						// Stops any earlier countdown first; otherwise two coroutines could each
						// add a chest when they finish.
						if (waitCoroutine != null) {
							StopCoroutine(waitCoroutine);
						}
						waitCoroutine = StartCoroutine(StartWait(remainTime));
					}
				}
			} else if (info.PriceType1 == ItemPriceType.inapp) {
				// Once remove-ads is bought, that product's row is hidden entirely rather than
				// laid out.
				if (Immortal<UserDataManager>.instance.GetBuyRemoveAdsState() == 1 && info.ItemType == GameObjectType.removeAds)
				{
					this.gameObject.SetActive(false);
				}
				else
				{
					freeItem.SetActive(false);
					nonconsumableItem.SetActive(true);
					inventory.SetActive(false);

					LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
					if (langInfo != null)
					{
						nonconsumableItemDesc.text = langInfo.Text;
						nonconsumableItemDesc.fontSize = langInfo.FontSize;
					}
					else
					{
						nonconsumableItemDesc.text = "no data";
					}

					string price = MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.GetPriceInfo(UnityInApp.InAppPurchase.kProductID_RemoveAds);
					if (price != null)
					{
						nonconsumableItemPrice.text = price;
					}
					else
					{
						nonconsumableItemPrice.text = info.Price1.ToString();
					}
				}
			}
		} else if (info.Category == 2) {
			// Same card layout as InitItem, but inventoryBuy is first forced on and then corrected
			// by the card state check below.
			if (info.PriceType1 == ItemPriceType.gem || info.PriceType1 == ItemPriceType.gold) {
				freeItem.SetActive(false);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(true);

				LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(420, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
				if (langInfo != null)
				{
					inventoryType.text = langInfo.Text;
					inventoryType.fontSize = langInfo.FontSize;
				}
				else
				{
					inventoryType.text = "no data";
				}

				inventoryItem.SetActive(true);
				inventoryOpenEnable.SetActive(false);
				inventoryBuy.SetActive(true);
				inventoryBuyOne.SetActive(true);
				inventoryBuyTwo.SetActive(false);

				inventoryAmount.text = "x" + info.Amount1.ToString();
				inventoryBuyPrice.text = info.Price1.ToString();

				if (info.PriceType1 == ItemPriceType.gem) {
					inventoryBuyPriceIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
				}

				if (info.PriceType1 == ItemPriceType.gold) {
					inventoryBuyPriceIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
				}

				if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1) {
					inventoryOpenAlready.SetActive(true);
					inventoryBuy.SetActive(false);
				} else {
					inventoryOpenAlready.SetActive(false);
					inventoryBuy.SetActive(true);
					inventoryBuyOne.SetActive(true);
					inventoryBuyTwo.SetActive(false);
				}
			} else if (info.PriceType1 == ItemPriceType.showAds) {
				freeItem.SetActive(true);
				nonconsumableItem.SetActive(false);
				inventory.SetActive(false);

				freebuttonEnable.SetActive(true);
				freebuttonDisable.SetActive(true);

				freeTimeRemain.text = "01:00:00";
				freeItemAmount.text	= "x2";
			} else if (info.PriceType1 == ItemPriceType.inapp) {
				string price = MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.GetPriceInfo(UnityInApp.InAppPurchase.kProductID_RemoveAds);
				if (price != null)
				{
					nonconsumableItemPrice.text = price;
				}
				else
				{
					nonconsumableItemPrice.text = info.Price1.ToString();
				}
			}
		}
	}

	public void SetSelect(bool enable)
	{
	}

	// click event
	public void OnOpenFreeChestAds()
	{
        Debug.Log("商店广告=" + transform.name);
        AdsType adsType;
		if (info.Category == 1) {
			if (Immortal<UserDataManager>.instance.IsOpenFreeChestState == 1) {
				return;
			}
			adsType = AdsType.shopChest;
		} else if (info.Category == 2) {
			if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1) {
				return;
			}
			adsType = AdsType.shopCard;
		} else {
			return;
		}

		if(showAdsFlag)
			return;

		showAdsFlag = true;

		if(adsType == AdsType.shopChest)
		{
			showAdsFlag = false;

			Immortal<UserDataManager>.instance.SetOpenFreeChest();

			GetItem();
		}
		else
		{
			showAdsFlag = false;
			GetItem();
		}
	}

	/// <summary>
	/// Handler for the plain free-chest button. It does nothing until the cooldown reaches zero.
	/// GetItem then restarts the cooldown, and ResetOpenFreeChest clears the free-use state so the
	/// ad option returns on the next cycle.
	/// </summary>
	public void OnOpenFreeChest()
	{
		if (info.Category == 1) {
			int remainTime = Immortal<UserDataManager>.instance.ShopChestRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetChestRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
			if (remainTime <= 0) {
				GetItem();
				Immortal<UserDataManager>.instance.ResetOpenFreeChest();
			}
		}
	}

	/// <summary>
	/// Ad callback for chests: only a result of 1 grants the chest, recorded the same way as the ad
	/// button path.
	/// </summary>
	void OnChestAdsResult(int adsResult) {
		showAdsFlag = false;

		if(adsResult == 1)
		{
			Immortal<UserDataManager>.instance.SetOpenFreeChest();

			GetItem();
		}
	}

	/// <summary>
	/// Ad callback for cards: a result of 1 grants the card, and GetItem marks the product as
	/// owned.
	/// </summary>
	void OnCardAdsResult(int adsResult) {
		showAdsFlag = false;

		if(adsResult == 1)
		{
			GetItem();
		}
	}

	/// <summary>
	/// Grants the free reward and switches the free panel to its disabled state. For chests it
	/// stamps ShopChestRefreshTime with the current time, so the next cooldown equals the full
	/// configured interval. For cards it records state 1 so the product can't be taken again. Both
	/// paths then post UpdateChestNotify to the UIManager.
	/// </summary>
	private void GetItem()
	{
		if (info.Category == 1) {
			OpenChest();

			// Chest Time setting
			Immortal<UserDataManager>.instance.ShopChestRefreshTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();

			int remainTime = Immortal<UserDataManager>.instance.ShopChestRefreshTime + MonoBehaviourSingleton<GameConfig>.instance.GetChestRefreshTime - MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
			// free open chest
			freeChest.gameObject.SetActive(false);
			freebuttonEnable.SetActive(false);
			freebuttonDisable.SetActive(true);

			freeItemAmount.text = "";
		} else if (info.Category == 2) {
			OpenCard();
            Immortal<UserDataManager>.instance.SetShopCardState(info.ProductNo, 1);

			// free open card
			freeChest.gameObject.SetActive(false);
			freebuttonEnable.SetActive(false);
			freebuttonEnableAds.SetActive(false);
			freebuttonDisable.SetActive(true);

			freeItemAmount.text = "";
		}

		// quest set
		UIMessage uiMessage = new UIMessage();
		uiMessage.messageID = UIMessageDefine.UpdateChestNotify;
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(uiMessage);
	}

	public void OnOpenChest()
	{
		if (enableOpenChest) {
			// The return value is used as the count left after opening; a negative value means
			// nothing was opened, and the row is left unchanged.
			int remainCount = Immortal<UserDataManager>.instance.OpenChest(info.Item);

			if (remainCount >= 0) {
				OpenChest();

				RefreshChestInfo(remainCount);

				// quest set
				UIMessage uiMessage = new UIMessage();
				uiMessage.messageID = UIMessageDefine.UpdateChestNotify;
				MonoBehaviourSingleton<UIManager>.instance.OnMessage(uiMessage);
			}
		}
	}

	/// <summary>
	/// Shows count for the given remaining total. At 0 it switches back to the two-option buy
	/// layout, which keeps the price texts set earlier by InitItem or RefreshItem.
	/// </summary>
	void RefreshChestInfo(int remainCount)
	{
        if (remainCount > 0)
        {
			inventoryItem.SetActive(true);
			inventoryBuy.SetActive(false);
			inventoryOpenEnable.SetActive(true);
            inventoryAmount.text = "x" + remainCount.ToString();

			enableOpenChest = true;
        }
        else
        {
			inventoryItem.SetActive(false);
			inventoryBuy.SetActive(true);
			inventoryBuyOne.SetActive(false);
			inventoryBuyTwo.SetActive(true);
			inventoryOpenEnable.SetActive(false);

			enableOpenChest = false;
        }
	}

	/// <summary>
	/// Buys chests with option 1 or 2 from the table row. If the balance is short, notice popup 430
	/// opens and nothing changes. Otherwise currency is spent, the header gets the negative delta,
	/// chests are added, and the row shows the new total returned by AddChestAmount.
	/// </summary>
	public void OnBuyChest(int type)
	{
		// Only 1 and 2 select a price option; other values leave priceType at its default, price 0
		// and amount 0.
		ItemPriceType priceType = default(ItemPriceType);
		int price = 0;
		int amount = 0;

		if (type == 1) {
			priceType = info.PriceType1;
			price = info.Price1;
			amount = info.Amount1;
		} else if (type == 2) {
			priceType = info.PriceType2;
			price = info.Price2;
			amount = info.Amount2;
		}

		if (priceType == ItemPriceType.gold) {
			if (Immortal<UserDataManager>.instance.GetGold() < price) {
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			} else {
				Immortal<UserDataManager>.instance.UseGold(price);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-price);
				int remainAmount = Immortal<UserDataManager>.instance.AddChestAmount(info.Item, amount);
				RefreshChestInfo(remainAmount);
			}
		} else if (priceType == ItemPriceType.gem) {
			if (Immortal<UserDataManager>.instance.GetGem() < price) {
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			} else {
				Immortal<UserDataManager>.instance.UseGem(price);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(-price);
				int remainAmount = Immortal<UserDataManager>.instance.AddChestAmount(info.Item, amount);
				RefreshChestInfo(remainAmount);
			}
		}
	}

	/// <summary>
	/// Buys the card in gold or gem at Price1, with the same short-balance popup. On success the
	/// card is granted and the product is marked owned, though the buy buttons update only on the
	/// next refresh.
	/// </summary>
	public void OnBuyCard()
	{
		if (info.PriceType1 == ItemPriceType.gold) {
			if (Immortal<UserDataManager>.instance.GetGold() < info.Price1) {
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			} else {
				Immortal<UserDataManager>.instance.UseGold(info.Price1);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-info.Price1);
				OpenCard();
                Immortal<UserDataManager>.instance.SetShopCardState(info.ProductNo, 1);
			}
		} else if (info.PriceType1 == ItemPriceType.gem) {
			if (Immortal<UserDataManager>.instance.GetGem() < info.Price1) {
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			} else {
				Immortal<UserDataManager>.instance.UseGem(info.Price1);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(-info.Price1);
				OpenCard();
                Immortal<UserDataManager>.instance.SetShopCardState(info.ProductNo, 1);
			}
		}
	}

	/// <summary>
	/// Starts the remove-ads store purchase; other item types do nothing. Without network, notice
	/// popup 430 opens. On a callback result of 1, it saves the owned state, grants 100 gems and
	/// 5000 gold with matching header updates, and closes the current popup. The row itself hides
	/// on the next RefreshItem.
	/// </summary>
	public void OnBuyNonConsume()
	{
		if (info.ItemType == GameObjectType.removeAds) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430, null);
			} else {
				MonoBehaviourSingleton<UnityInApp.InAppPurchase>.instance.BuyRemoveAds((int result, string product) => 
				{
					if (result == 1)
					{
						Immortal<UserDataManager>.instance.SetBuyRemoveAdsState(1);

						Immortal<UserDataManager>.instance.AddGem(100);
						MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(100);

						Immortal<UserDataManager>.instance.AddGold(5000);
						MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(5000);

						MonoBehaviourSingleton<UIManager>.instance.GetPopup.ClosePopup(false); 
					}
				});
			}
		}
	}

	/// <summary>
	/// Rolls a chest through TableManager and applies the single entry at findIndex to the player.
	/// currentAmount is read before the add, so the popup can show the before and after values. A
	/// new_character is registered first and counted from 0. A skill is flagged as newly acquired
	/// when AddSkillAmount returns 0. Gem and gold fill getAmount. Afterwards the chest popup
	/// opens, the daily mission and achievement counters each go up by 1, and UpdateMissionNotify
	/// is posted.
	/// </summary>
	private void OpenChest()
	{
		FindChestResult result = MonoBehaviourSingleton<TableManager>.instance.OpenChest(info.Item);
		result.goods = createGoods;

		// user data setting
		FindChestInfo getItem = result.chestList[result.findIndex];
		if (getItem.ItemType == GameObjectType.character)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetCharacterInfo(getItem.Item).amount;
			Immortal<UserDataManager>.instance.AddCharacterAmount(getItem.Item, getItem.Amount);
		}
		else if (getItem.ItemType == GameObjectType.new_character)
		{
			getItem.currentAmount = 0;
			Immortal<UserDataManager>.instance.AddNewCharacter(getItem.Item);
			Immortal<UserDataManager>.instance.AddCharacterAmount(getItem.Item, getItem.Amount);
		}
		else if (getItem.ItemType == GameObjectType.weapon)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetCharacterInfo(getItem.Item).weaponAmount;
			Immortal<UserDataManager>.instance.AddWeaponAmount(getItem.Item, getItem.Amount);
		}
		else if (getItem.ItemType == GameObjectType.skill)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetSkillAmount(getItem.Item);
			if (Immortal<UserDataManager>.instance.AddSkillAmount(getItem.Item, getItem.Amount) == 0)
				getItem.isNewAccuire = true;
		}
		else if (getItem.ItemType == GameObjectType.gem)
		{
			Immortal<UserDataManager>.instance.AddGem(getItem.Amount);
			getItem.getAmount = getItem.Amount;
		}
		else if (getItem.ItemType == GameObjectType.gold)
		{
			Immortal<UserDataManager>.instance.AddGold(getItem.Amount);
			getItem.getAmount = getItem.Amount;
		}

		// 상자 획득 팝업으로 작성
		MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_ChestOpen(result, null);

		// USer Data Setting
		Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.openChest, 1);
		Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.OpenChest, 1);

		// quest set
		UIMessage uiMessage = new UIMessage();
		uiMessage.messageID = UIMessageDefine.UpdateMissionNotify;
		MonoBehaviourSingleton<UIManager>.instance.OnMessage(uiMessage);


	}

	/// <summary>
	/// Grants a card straight from the table row with no roll (probSum 0) and opens the card popup.
	/// Only character, weapon and skill types change player data; for other types the popup opens
	/// with nothing added.
	/// </summary>
	private void OpenCard()
	{
		FindChestInfo getItem = new FindChestInfo();

		getItem.ItemType = info.ItemType;
		getItem.Item = info.Item;
		getItem.Amount = info.Amount1;
		getItem.probSum = 0;

		// user data setting
		if (info.ItemType == GameObjectType.character)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetCharacterInfo(info.Item).amount;
			Immortal<UserDataManager>.instance.AddCharacterAmount(info.Item, info.Amount1);
		}
		else if (info.ItemType == GameObjectType.weapon)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetCharacterInfo(info.Item).weaponAmount;
			Immortal<UserDataManager>.instance.AddWeaponAmount(info.Item, info.Amount1);
		}
		else if (info.ItemType == GameObjectType.skill)
		{
			getItem.currentAmount = Immortal<UserDataManager>.instance.GetSkillAmount(info.Item);
			Immortal<UserDataManager>.instance.AddSkillAmount(info.Item, info.Amount1);
		}

		MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_CardOpen(getItem, () => { });
	}

	/// <summary>
	/// Countdown shown as hh:mm:ss, e.g. 3725 seconds gives 3725/3600 = 1 hour, (3725%3600)/60 = 2
	/// minutes, 3725%60 = 5 seconds, so "01:02:05".
	/// </summary>
	private IEnumerator StartWait(int waitTime)
	{
		waitTimesecond = waitTime;
		int hour = (int)waitTimesecond / 3600;
		int minute = (int)(waitTimesecond % 3600) / 60;
		int second = (int)waitTimesecond % 60;
		freeTimeRemain.text = string.Format ("{0:D2}", hour)  + ":" + string.Format ("{0:D2}", minute) + ":" + string.Format ("{0:D2}", second); 

		int currentTime = waitTime;
		float time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
		// Each frame step subtracts the game time that really passed, so the countdown follows
		// TimeManager game time rather than the wait length. The text is rewritten only when the
		// whole-second value changes.
		do
		{
			yield return new WaitForSeconds(0.0166666f);  // 1sec*60frame (Gametime)

			float gap = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - time;
			time = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();

			waitTimesecond -= gap;
			if ((int)waitTimesecond != currentTime) {
				hour = (int)waitTimesecond / 3600;
				minute = (int)(waitTimesecond % 3600) / 60;
				second = (int)waitTimesecond % 60;

				freeTimeRemain.text = string.Format ("{0:D2}", hour)  + ":" + string.Format ("{0:D2}", minute) + ":" + string.Format ("{0:D2}", second); 
			}

			currentTime = (int)waitTimesecond;
		} while(currentTime > 0);
		yield return new WaitForSeconds(0.1f);

		// When the cooldown ends, one chest is added directly. RefreshItem then lays the row out
		// with the owned chest and its open button.
		Immortal<UserDataManager>.instance.AddChestAmount(info.Item, 1);
		RefreshItem();
	}

	/// <summary>
	/// Unity calls this on pause and resume; both times come from TimeManager.GetCurrentTime, and
	/// the resume value is the span spent paused.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause == true) {
			pauseTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
		} else {
			pausedTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime() - pauseTime;
		}
    }

	/// <summary>
	/// Forces a card row into the free-offer layout, labelled with language entry 420 and amount
	/// Amount1. If the card is already owned, only the "already" marker shows. Otherwise the ad
	/// button and the disabled button are both on, and the plain button is off.
	/// </summary>
	public void SetFreeItem()
	{
		showAdsFlag = false;

		// card FreeItem set
		setForceFreeItem = true;
		nonconsumableItem.SetActive(false);
		inventory.SetActive(false);
		freeItem.SetActive(true);

		freeChest.gameObject.SetActive(true);

		LanguageInfo langInfo = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(420, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if (langInfo != null)
		{
			freeChest.text = langInfo.Text;
			freeChest.fontSize = langInfo.FontSize;
		}
		else
		{
			freeChest.text = "no data";
		}

		freeTimeRemain.text = "";
		freeItemAmount.text	= "x" + info.Amount1.ToString();

		if (Immortal<UserDataManager>.instance.GetShopCardState(info.ProductNo) == 1) {
			freebuttonEnableAds.SetActive(false);
			freebuttonEnable.SetActive(false);
			freebuttonDisable.SetActive(false);
			freebuttonAlready.SetActive(true);
		} else {
			freebuttonEnableAds.SetActive(true);
			freebuttonEnable.SetActive(false);
			freebuttonDisable.SetActive(true);
			freebuttonAlready.SetActive(false);
		}
	}
}
