/*
 * The start, continued: the popups under UIPopupManager with the parts their code reads and the
 * buttons bound to their handlers, the lobby buttons that open them, and the goods prefabs under
 * Resources "Prefab\\UI\\Goods".
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	/// <summary>
	/// Builds every popup under UIPopupManager and registers each with the manager through Set,
	/// mostly by way of Popup, which wires it, gives it a close button unless told not to, and
	/// hides it. Part makes named children that land in a component's fields, Caption and Label put
	/// word-coded texts on them, and OnClick binds each button to its handler. The chest and card
	/// popups share RewardParts and Roulett, and BuildGoods makes the goods objects that the no-ads
	/// popup and the game config find by name. BuildPopups reads fields of the lobby and of the
	/// UIManager, so those must be built before it runs.
	/// </summary>
	static void BuildPopups(UIPopupManager popups)
	{
		Transform parent = popups.transform;
		// Setting and DailyMission return the popup component; Popup turns it into the hidden
		// GameObject that Set stores in the manager's field of the same name.
		Set(popups, "Popup_Setting", Popup(Setting(parent)));
		Set(popups, "Popup_DailyMission", Popup(DailyMission(parent)));

		UIPopup_Shop shop = Child<UIPopup_Shop>(parent, "Popup_Shop");
		Set(shop, "contentsParent", Row(shop.transform, "ShopContents"));
		// The shop item is a template kept under the shop; its buy button is bound to that
		// template's OnBuyItem before the template goes to the shop's item field.
		UIScrollItem_ShopItem shopItem = Template<UIScrollItem_ShopItem>(shop.transform, "ShopItem");
		Caption(OnClick(Node("ButtonBuyPack", shopItem.transform), shopItem.OnBuyItem), 912);
		Set(shop, "item", shopItem.gameObject);
		Set(popups, "Popup_Shop", Popup(shop));

		UIPopup_TagMatchInfo tagInfo = Child<UIPopup_TagMatchInfo>(parent, "Popup_TagMatchInfo");
		Set(tagInfo, "contentsParent", Row(tagInfo.transform, "TagMatchContents"));
		Set(tagInfo, "item", Template<UIScrollItem_TagMatchReward>(tagInfo.transform, "TagMatchRewardItem").gameObject);
		Set(popups, "Popup_TagMatchInfo", Popup(tagInfo));

		UIPopup_Rate rate = Child<UIPopup_Rate>(parent, "Popup_Rate");
		Caption(OnClick(Node("ButtonReview", rate.transform), rate.OnReview), 406);
		// Popup deactivates the object, so the SetActive(true) below has to come after this call
		// to leave it active.
		Set(popups, "Popup_Rate", Popup(rate));
		// it stands shown in the scene: its own Start hides it
		rate.gameObject.SetActive(true);

		UIPopup_NoAds noAds = Child<UIPopup_NoAds>(parent, "Popup_NoAds");
		Label(noAds.transform, "NoAdsTitle", "", 351);
		Label(noAds.transform, "NoAdsDesc", "", 352);
		// Part makes ButtonBuyNoAds with a child for the price field, stores the button in a field
		// of that name if the popup has one, and returns it for OnClick.
		OnClick(Part(noAds, noAds.transform, "ButtonBuyNoAds", "price"), noAds.OnBuy);
		// Both platform fields get the same Goods_NoAds object; goods must already hold a child of
		// that name, as BuildGoods makes under the transform it is given, or Find returns null and
		// .gameObject throws.
		Set(noAds, "goodsAND", goods.Find("Goods_NoAds").gameObject);
		Set(noAds, "goodsIOS", goods.Find("Goods_NoAds").gameObject);
		Set(popups, "Popup_NoAds", Popup(noAds));

		// ChestShop takes the manager for its probabilities button, which opens Pop_Probabilities,
		// registered further down.
		Set(popups, "Popup_ChestShop", Popup(ChestShop(parent, popups)));

		// The result popup goes through the generic Popup first, so it is already wired and hidden
		// when BuildGameResult adds its parts.
		GameObject result = Popup<UIPopup_GameResult>(parent, "Popup_GameResult");
		Set(popups, "Popup_GameResult", result);
		BuildGameResult(result);

		UIPopup_ChestOpen chestOpen = Child<UIPopup_ChestOpen>(parent, "Popup_ChestOpen");
		Add<AudioSource>(chestOpen.gameObject);
		// Six roulette clips for the chest popup, named like UI_Chest_Roulette_Gold_01; the card
		// popup below takes only the first four.
		RewardParts(chestOpen, "UI_Chest_Roulette_", "Ninja", "NewCharacter", "NewSkill", "OnlySkill", "Gem", "Gold");
		GameObject spinner = Part(chestOpen, chestOpen.transform, "spinnerItems");
		// Twenty-one slots, Spinner1 to Spinner21, each holding one roulette item named
		// SpinnerItem.
		for (int i = 1; i <= 21; i++)
		{
			Roulett(Node("Spinner" + i, spinner.transform).transform, "SpinnerItem");
		}
		// false: the chest and card popups and Pop_Upgrade get no close button, unlike the popups
		// built with the default.
		Set(popups, "Popup_ChestOpen", Popup(chestOpen, false));
		UIPopup_BuyCardItem buyCard = Child<UIPopup_BuyCardItem>(parent, "Pop_BuyCardItem");
		RewardParts(buyCard, "UI_CardBuy_", "Ninja", "NewCharacter", "NewSkill", "OnlySkill");
		Set(popups, "Pop_BuyCardItem", Popup(buyCard, false));
		Set(popups, "Pop_Upgrade", Popup(Child<UIPopup_Upgrade>(parent, "Pop_Upgrade"), false));
		Set(popups, "Pop_Notice", Popup(Notice(parent)));
		Set(popups, "Pop_Probabilities", Popup<UIPopup>(parent, "Pop_Probabilities"));

		BuildRankPopups(popups);
		// The loading cover skips Popup: it is created inactive and gets neither Wire nor a close
		// button.
		Set(popups, "Pop_Loading", Node("Pop_Loading", parent, false));
		// Wire runs on the manager only after every popup field above has been set.
		Wire(popups);

		// the chest and card popups play the shared background transition
		Animation transition = Add<Animation>(Node("BGTransition", parent.parent, false));
		// The 0.3 second clip is stored under its own name, the name an Animation plays it by.
		transition.AddClip(Clip("UI_BG_Transition_Open_01", 0.3f), "UI_BG_Transition_Open_01");
		// Scene<UIManager>() relies on the UIManager that BuildUI adds and records in built before
		// it calls here.
		Set(Scene<UIManager>(), "BGTransition", transition.gameObject);

		// the lobby's buttons that open the settings and the daily missions
		UILobbyLeft left = parent.parent.GetComponentInChildren<UILobbyLeft>(true);
		OnClick(Get<GameObject>(left, "Main_Setting"), popups.OpenPopup_Setting);
		OnClick(Get<GameObject>(left, "Main_DailyMission"), popups.OpenPopup_DailyMission);
	}

	// a popup: hidden until opened, its parts wired, its close button bound where it has one
	static GameObject Popup<T>(Transform parent, string name) where T : UIPopup
	{
		return Popup(Child<T>(parent, name));
	}

	static GameObject Popup(UIPopup popup, bool closeButton = true)
	{
		Wire(popup);
		if (closeButton)
		{
			// The close button is a child named after the popup, for example Popup_Setting_Close,
			// bound to OnClosePopup.
			OnClick(Node(popup.name + "_Close", popup.transform), popup.OnClosePopup);
		}
		// Hidden last, once the parts and the close button are in place.
		popup.gameObject.SetActive(false);
		return popup.gameObject;
	}

	// a part of the component: a child named `name` (set to the field of that name, if there is
	// one) holding the given inspector fields, each a child named after its field
	static GameObject Part(Component component, Transform parent, string name, params string[] fields)
	{
		// The child is made even when the component has no field of this name; the reflection
		// below then assigns nothing.
		GameObject part = Node(name, parent);
		// Public and non-public instance fields both count, so a private field named like the
		// child is filled too.
		FieldInfo own = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (own != null)
		{
			own.SetValue(component, part);
		}
		foreach (string field in fields)
		{
			// Each listed field gets a child named after it under the part, of the type that field
			// declares, and Set stores that child in the field; Part(setting, t, "ButtonSound",
			// "Sound") makes ButtonSound holding Sound.
			Set(component, field, Placeholder(Field(component.GetType(), field).FieldType, field, part.transform));
		}
		return part;
	}

	/// <summary>
	/// Each settings button comes from Part with the field its content fills, then OnClick binds
	/// the matching handler; ButtonReset has no field and is a plain Node, while InAppRestoreButton
	/// and GameSaveLoad are parts with no inner fields.
	/// </summary>
	static UIPopup_Setting Setting(Transform parent)
	{
		UIPopup_Setting setting = Child<UIPopup_Setting>(parent, "Popup_Setting");
		Transform t = setting.transform;
		OnClick(Part(setting, t, "ButtonSound", "Sound"), setting.OnSound);
		OnClick(Part(setting, t, "ButtonNotification", "Notification"), setting.OnNotification);
		OnClick(Part(setting, t, "ButtonLanguage", "Language"), setting.OnLanguage);
		OnClick(Part(setting, t, "ButtonReview&Support", "Review"), setting.OnReview);
		OnClick(Node("ButtonReset", t), setting.OnReset);
		OnClick(Part(setting, t, "GooglePlayButton", "GooglePlay"), setting.OnGooglePlay);
		OnClick(Part(setting, t, "InAppRestoreButton"), setting.OnInAppRestore);
		// GameSaveLoad is a container: its save and load buttons are its children, so hiding it
		// hides both.
		GameObject saveLoad = Part(setting, t, "GameSaveLoad");
		OnClick(Node("ButtonSave", saveLoad.transform), setting.OnSave);
		OnClick(Node("ButtonLoad", saveLoad.transform), setting.OnLoad);
		return setting;
	}

	// the three step missions, each with its claim button, and the completion reward
	static UIPopup_DailyMission DailyMission(Transform parent)
	{
		UIPopup_DailyMission daily = Child<UIPopup_DailyMission>(parent, "Popup_DailyMission");
		for (int i = 1; i <= 3; i++)
		{
			// Mission01 to Mission03, each both a child of the popup and the popup's field of that
			// name.
			UIMissionInfo mission = Child<UIMissionInfo>(daily.transform, "Mission0" + i);
			// Enable holds the description, reward type and amount, the claim button and the
			// progress part; Disable holds only the wait time.
			GameObject enable = Part(mission, mission.transform, "Enable", "Desc", "RewardType", "RewardAmount");
			Set(mission, "ButtonClaim", ClaimButton(enable.transform, "Mission0" + i + "_Claim", mission.OnClaim));
			Part(mission, enable.transform, "Progress", "ProgressText", "ProgressGuage");
			Part(mission, mission.transform, "Disable", "WaitTime");
			Set(daily, "Mission0" + i, mission);
		}
		// The popup's own claim button, MissionComplete_Claim, shares word 916 with each mission's
		// button.
		Set(daily, "ButtonClaim", ClaimButton(daily.transform, "MissionComplete_Claim", daily.OnClaim));
		Part(daily, daily.transform, "Progress", "ProgressText", "ProgressGuage");
		return daily;
	}

	static GameObject ClaimButton(Transform parent, string name, UnityEngine.Events.UnityAction claim)
	{
		// OnClick returns the button object, so its Text label can hang under it.
		GameObject button = OnClick(Node(name, parent), claim);
		Label(button.transform, "Text", "", 916);
		return button;
	}

	static UIPopup_Notice Notice(Transform parent)
	{
		UIPopup_Notice notice = Child<UIPopup_Notice>(parent, "Pop_Notice");
		Label(notice.transform, "Text_Title", "");
		// Button_OK lies inside OKOnly and Button_Yes inside OKCancel; both call OnOK and show
		// word 917.
		Caption(OnClick(Node("Button_OK", Part(notice, notice.transform, "OKOnly").transform), notice.OnOK), 917);
		GameObject okCancel = Part(notice, notice.transform, "OKCancel");
		Caption(OnClick(Node("Button_Yes", okCancel.transform), notice.OnOK), 917);
		Caption(OnClick(Node("Button_Cancel", okCancel.transform), notice.OnCancel), 918);
		return notice;
	}

	// the chest page and the card page with their tabs, and the shop item template whose parts
	// show the free, inventory, buy and remove-ads states
	static UIPopup_ChestShop ChestShop(Transform parent, UIPopupManager popups)
	{
		UIPopup_ChestShop chestShop = Child<UIPopup_ChestShop>(parent, "Popup_ChestShop");
		Transform t = chestShop.transform;
		// Row makes each list's scroll content: ChestContents inside chestList and CardContents
		// inside cardList.
		Set(chestShop, "contentsParent", Row(Part(chestShop, t, "chestList").transform, "ChestContents"));
		Set(chestShop, "contentsParent2", Row(Part(chestShop, t, "cardList").transform, "CardContents"));
		Part(chestShop, t, "cardRefreshInfo", "cardRefreshRemainTime");
		// The tab images are read from the popup's fields only after this Wire.
		Wire(chestShop);
		Caption(OnClick(Get<Image>(chestShop, "chestTab").gameObject, chestShop.OnChest), 913);
		Caption(OnClick(Get<Image>(chestShop, "cardTab").gameObject, chestShop.OnCard), 914);
		OnClick(Node("Button_Prob", t), popups.OpenPopup_Probabilities);

		// The list item template is created inactive under the popup; the nested Part calls below
		// put its free, inventory and buy sections and all their fields inside it.
		UIScrollItem_ChestShopItem item = Add<UIScrollItem_ChestShopItem>(Node("ChestShopItem", t, false));
		Transform itemRoot = item.transform;
		Transform free = Part(item, itemRoot, "freeItem", "freeTimeRemain", "freeChest", "freeItemAmount").transform;
		// Both free-open buttons show word 922, one calling OnOpenFreeChest, the other
		// OnOpenFreeChestAds; the already-open states show 921.
		Caption(OnClick(Part(item, free, "freebuttonEnable"), item.OnOpenFreeChest), 922);
		Caption(OnClick(Part(item, free, "freebuttonEnableAds"), item.OnOpenFreeChestAds), 922);
		Part(item, free, "freebuttonDisable");
		Caption(Part(item, free, "freebuttonAlready"), 921);
		Transform inventory = Part(item, itemRoot, "inventory").transform;
		Part(item, inventory, "inventoryItem", "inventoryAmount", "inventoryType");
		Caption(OnClick(Part(item, inventory, "inventoryOpenEnable"), item.OnOpenChest), 922);
		Caption(Part(item, inventory, "inventoryOpenAlready"), 921);
		Transform buy = Part(item, inventory, "inventoryBuy").transform;
		OnClick(Part(item, buy, "inventoryBuyOne", "inventoryBuyPrice", "inventoryBuyPriceIcon"), item.OnBuyCard);
		Transform buyTwo = Part(item, buy, "inventoryBuyTwo").transform;
		for (int n = 1; n <= 2; n++)
		{
			string suffix = "0" + n;
			int type = n; // 1 the first price, 2 the second
			// Each lambda captures its own type, 1 or 2; a for loop's n is one variable shared by
			// every pass, so capturing n would hand 3 to both buttons.
			OnClick(Part(item, buyTwo, "Buy" + suffix, "inventoryBuyAmount" + suffix, "inventoryChest" + suffix, "inventoryBuyPrice" + suffix, "inventoryBuyPriceIcon" + suffix), () => item.OnBuyChest(type));
		}
		// The non-consumable section is bound to OnBuyNonConsume and then hidden through the
		// object OnClick returns.
		OnClick(Part(item, itemRoot, "nonconsumableItem", "nonconsumableItemDesc", "nonconsumableItemPrice"), item.OnBuyNonConsume).SetActive(false);
		// Wire(item) returns the component, whose GameObject becomes the popup's listItem
		// template.
		Set(chestShop, "listItem", Wire(item).gameObject);
		return chestShop;
	}

	// a button's word from the language table
	static void Caption(GameObject button, int wordCode)
	{
		// The label is a child named after the button plus Caption, such as Button_OKCaption, with
		// an empty text and the word code.
		Label(button.transform, button.name + "Caption", "", wordCode);
	}

	// the parts the chest and card popups share: the roulette whose animation events reach the
	// popup through UIAnimEvent, the result item that flies its cards to the ninja, weapon or skill
	// shown, the level stars and the skill part
	static void RewardParts(UIPopup popup, string clipPrefix, params string[] clips)
	{
		Transform t = popup.transform;
		GameObject roulette = Node("Roulette", t);
		Add<UIAnimEvent>(roulette);
		Animation animation = Add<Animation>(roulette);
		// With playAutomatically off, no roulette clip runs until one is played by name.
		animation.playAutomatically = false;
		foreach (string name in clips)
		{
			// Every roulette clip lasts 3 seconds, calling OnStartAttach at 1 second and OnFinish
			// at its end; prefix UI_Chest_Roulette_ with Gold gives UI_Chest_Roulette_Gold_01.
			AnimationClip clip = Clip(clipPrefix + name + "_01", 3f);
			clip.AddEvent(new AnimationEvent { time = 1f, functionName = "OnStartAttach" });
			clip.AddEvent(new AnimationEvent { time = 3f, functionName = "OnFinish" });
			animation.AddClip(clip, clip.name);
		}
		Set(popup, "roullet", roulette);
		// ResultItem is another roulette item, given position and scale curve tweens and a sound
		// source.
		UIRoulettItem result = Roulett(t, "ResultItem");
		Add<TweenCurvePosition>(result.gameObject);
		Add<TweenCurveScale>(result.gameObject);
		Add<AudioSource>(result.gameObject);
		Set(popup, "resultItem", result.gameObject);
		Transform skill = Part(popup, t, "skillPart", "skillName", "skillIcon", "skillUpgradeAmount", "skillUpgradeGuage").transform;
		// skillLv sits inside skillPart; the other three level rows sit directly under the popup.
		Stars(Part(popup, skill, "skillLv").transform, "Star");
		foreach (string stars in new[] { "characterLv", "weaponLv", "onlySkillLv" })
		{
			Stars(Part(popup, t, stars).transform, "Star");
		}
	}

	static UIRoulettItem Roulett(Transform parent, string name)
	{
		UIRoulettItem item = Child<UIRoulettItem>(parent, name);
		// Four parts, each with its icon or goods field and an amount.
		Part(item, item.transform, "GoldGem", "Goods", "GoldGemAmount");
		Part(item, item.transform, "Character", "CharacterIcon", "CharacterAmount");
		Part(item, item.transform, "Weapon", "WeaponIcon", "WeaponAmount");
		Part(item, item.transform, "Skill", "SkillIcon", "SkillAmount");
		return item;
	}

	// the goods prefabs that Resources.Load finds by name: chests open with their Animation, cards
	// show their item
	static void BuildGoods(Transform goods)
	{
		foreach (string name in new[] { "Goods_Gold", "Goods_Gem", "Goods_NoAds" })
		{
			// Gold, gem and no-ads goods are empty objects, found only by name.
			Node(name, goods);
		}
		// Goods_Chest_1 to Goods_Chest_3 share one 0.5 second open clip and stay still until it is
		// played.
		for (int no = 1; no <= 3; no++)
		{
			Animation chest = Add<Animation>(Node("Goods_Chest_" + no, goods));
			chest.playAutomatically = false;
			chest.AddClip(Clip("UI_Goods_Chest_Free_Open_01", 0.5f), "UI_Goods_Chest_Free_Open_01");
		}
		// Template returns the card component; each card object is set active here.
		Template<UICardCharacter>(goods, "Goods_Card_Character").gameObject.SetActive(true);
		Template<UICardWeapon>(goods, "Goods_Card_Weapon").gameObject.SetActive(true);
		Template<UICardSkill>(goods, "Goods_Card_Skill").gameObject.SetActive(true);
	}
}
