/*
 * The start, continued: the popups under UIPopupManager, and the goods prefabs under Resources "Prefab\\UI\\Goods".
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildPopups(UIPopupManager popups)
	{
		Transform parent = popups.transform;
		Set(popups, "Popup_Setting", Popup<UIPopup_Setting>(parent, "Popup_Setting"));
		Set(popups, "Popup_DailyMission", Popup<UIPopup_DailyMission>(parent, "Popup_DailyMission"));

		UIPopup_Shop shop = Child<UIPopup_Shop>(parent, "Popup_Shop");
		Set(shop, "contentsParent", Row(shop.transform, "ShopContents"));
		Set(shop, "item", Template<UIScrollItem_ShopItem>(shop.transform, "ShopItem").gameObject);
		Set(popups, "Popup_Shop", Popup(shop));

		UIPopup_TagMatchInfo tagInfo = Child<UIPopup_TagMatchInfo>(parent, "Popup_TagMatchInfo");
		Set(tagInfo, "contentsParent", Row(tagInfo.transform, "TagMatchContents"));
		Set(tagInfo, "item", Template<UIScrollItem_TagMatchReward>(tagInfo.transform, "TagMatchRewardItem").gameObject);
		Set(popups, "Popup_TagMatchInfo", Popup(tagInfo));

		Set(popups, "Popup_Rate", Popup<UIPopup_Rate>(parent, "Popup_Rate"));
		Set(popups, "Popup_NoAds", Popup<UIPopup_NoAds>(parent, "Popup_NoAds"));

		UIPopup_ChestShop chestShop = Child<UIPopup_ChestShop>(parent, "Popup_ChestShop");
		Set(chestShop, "contentsParent", Row(chestShop.transform, "ChestContents"));
		Set(chestShop, "contentsParent2", Row(chestShop.transform, "CardContents"));
		Set(chestShop, "listItem", Template<UIScrollItem_ChestShopItem>(chestShop.transform, "ChestShopItem").gameObject);
		Set(popups, "Popup_ChestShop", Popup(chestShop));

		GameObject result = Popup<UIPopup_GameResult>(parent, "Popup_GameResult");
		Set(popups, "Popup_GameResult", result);
		BuildGameResult(result);
		Set(popups, "Popup_ChestOpen", Popup<UIPopup_ChestOpen>(parent, "Popup_ChestOpen"));
		Set(popups, "Pop_BuyCardItem", Popup<UIPopup_BuyCardItem>(parent, "Pop_BuyCardItem"));
		Set(popups, "Pop_Upgrade", Popup<UIPopup_Upgrade>(parent, "Pop_Upgrade"));
		Set(popups, "Pop_Notice", Popup<UIPopup_Notice>(parent, "Pop_Notice"));
		Set(popups, "Pop_Probabilities", Popup<UIPopup>(parent, "Pop_Probabilities"));

		BuildRankPopups(popups);
		Set(popups, "Pop_Loading", Node("Pop_Loading", parent, false));
		Wire(popups);
	}

	// a popup: hidden until opened, its parts wired, its close button bound
	static GameObject Popup<T>(Transform parent, string name) where T : UIPopup
	{
		return Popup(Child<T>(parent, name));
	}

	static GameObject Popup(UIPopup popup)
	{
		Wire(popup);
		OnClick(Node(popup.name + "_Close", popup.transform), popup.OnClosePopup);
		popup.gameObject.SetActive(false);
		return popup.gameObject;
	}

	// the goods prefabs that Resources.Load finds by name: chests open with their Animation, cards
	// show their item
	static void BuildGoods(Transform goods)
	{
		foreach (string name in new[] { "Goods_Gold", "Goods_Gem", "Goods_NoAds" })
		{
			Node(name, goods);
		}
		for (int no = 1; no <= 3; no++)
		{
			Animation chest = Add<Animation>(Node("Goods_Chest_" + no, goods));
			chest.playAutomatically = false;
			chest.AddClip(Clip("UI_Goods_Chest_Free_Open_01", 0.5f), "UI_Goods_Chest_Free_Open_01");
		}
		Template<UICardCharacter>(goods, "Goods_Card_Character").gameObject.SetActive(true);
		Template<UICardWeapon>(goods, "Goods_Card_Weapon").gameObject.SetActive(true);
		Template<UICardSkill>(goods, "Goods_Card_Skill").gameObject.SetActive(true);
	}
}
