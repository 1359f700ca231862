/*
 * Drives one in-app purchase row in the shop. InitItem stores the table row and fills the static
 * labels. RefreshItem shows or hides the row for the chosen price category and swaps in the
 * store's localized price when one is available. OnBuyItem runs the purchase and credits the
 * player from the same stored row. Because of this, InitItem must run before the other methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityInApp;

public class UIScrollItem_ShopItem : MonoBehaviour
{
	[SerializeField]
	private GameObject Goods;
	[SerializeField]
	private Text ItemName;
	[SerializeField]
	private Image ItemIcon;
	[SerializeField]
	private Text ItemAmount;
	[SerializeField]
	private Text ItemBonusAmount;
	[SerializeField]
	private Text ItemPrice;
	[SerializeField]
	private GameObject Best;
	[SerializeField]
	private GameObject Popular;

	/// <summary>
	/// Table row set by InitItem. GetProductNo, RefreshItem and OnBuyItem all read it.
	/// </summary>
	private TableShopInfo info;
	private GameObject Item;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public int GetProductNo()
	{
		return info.ProductNo;
	}

	public void InitItem(TableShopInfo info)
	{
		this.info = info;
		MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, info.Goods);

		// If no localized word exists for the current language, the label shows "no data" and
		// keeps its font size.
		LanguageInfo result = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if(result != null)
		{
			ItemName.text = result.Text;
			ItemName.fontSize = result.FontSize;
		}
		else
			ItemName.text = "no data";

		ItemAmount.text = info.Amount.ToString();
		ItemBonusAmount.text = info.BonusAmount.ToString();
		ItemPrice.text = info.Price.ToString();
		// ItemType 11 shows the gem icon and 12 shows the gold icon. Any other type leaves the
		// prefab's sprite unchanged.
		if(info.ItemType == 11)
			ItemIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
		else if(info.ItemType == 12)
			ItemIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
		
		// Both badges start hidden. Nothing in this class turns them on.
		Best.SetActive(false);
		Popular.SetActive(false);
	}

	public void RefreshItem(ItemPriceType type)
	{
		// The row stays visible only when the enum's integer value equals the row's
		// ProductCategory. This is how one list filters itself per tab.
		if((int)type == info.ProductCategory)
			gameObject.SetActive(true);
		else
			gameObject.SetActive(false);

		LanguageInfo result = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if(result != null)
		{
			ItemName.text = result.Text;
			ItemName.fontSize = result.FontSize;
		}
		else
			ItemName.text = "no data";

		string productID = "";
		productID = info.ProductCodeGoogle;

		string price = MonoBehaviourSingleton<InAppPurchase>.instance.GetPriceInfo(productID);
		// Prefers the price string from the purchase service. If that returns null, the table's
		// numeric Price is shown instead.
		if(price != null)
			ItemPrice.text = price;
		else
			ItemPrice.text = info.Price.ToString();
	}

	public void OnBuyItem()
	{
		// With no network, a notice popup opens and the purchase is never started.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430);
			return;
		}

		string productID = "";
		productID = info.ProductCodeGoogle;
		// Only result 1 credits the player. Any other result is only logged. The credit is Amount
		// plus BonusAmount: with Amount 100 and BonusAmount 20, 120 is added, and the HUD counter
		// is refreshed by the same delta.
		MonoBehaviourSingleton<InAppPurchase>.instance.BuyProductID(productID, delegate(int result, string product) {
			Debug.Log("Buy Item Result "+result+" "+product);
			if(result == 1)
			{
				if(info.ItemType == 11)
				{
					Immortal<UserDataManager>.instance.AddGem(info.Amount + info.BonusAmount);
					MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(info.Amount+info.BonusAmount);
				}
				else if(info.ItemType == 12)
				{
					Immortal<UserDataManager>.instance.AddGold(info.Amount + info.BonusAmount);
					MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(info.Amount+info.BonusAmount);
				}
			}
		});
	}
}
