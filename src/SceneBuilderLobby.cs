/*
 * The start, continued: the lobby pages (UILobbyLeft and UILobbyRight with their character, upgrade
 * and world-tour parts) and the upgrade popup. Each part sits under the page part that the code
 * shows and hides with it, and the buttons are bound to the handlers the scene binds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildLobby(UILobbyLeft left, UILobbyRight right)
	{
		Transform l = left.transform;
		Transform main = Part(left, l, "Main", "Main_Setting", "MyRankText", "NoRank").transform;
		Part(left, main, "Main_DailyMission", "DailyMissionEnable");
		Part(left, main, "Main_RotationADS", "RotationAdReward");
		OnClick(Part(left, main, "NickName", "NickNameText"), left.OpenChangeNickName);
		Caption(OnClick(Node("Button_Ranking", main), left.OpenRanking), 909);
		Caption(Get<GameObject>(left, "Main_Setting"), 910);
		Caption(Get<GameObject>(left, "Main_DailyMission"), 915);
		UIRotationAd rotation = Get<UIRotationAd>(left, "RotationAdReward");
		OnClick(Get<GameObject>(rotation, "ButtonClaim"), rotation.OnGetItem);
		GameObject chestShop = OnClick(Part(left, l, "Main_ChestShop", "ChestShopEnable", "Main_ChestShopGoods"), left.OpenChestShop);
		Caption(chestShop, 908);

		Transform side1 = Part(left, l, "Side1").transform;
		UICharacterInfo info = Child<UICharacterInfo>(side1, "CharacterInfo");
		Set(info, "StartTurnOn", Stars(info.transform, "Star").ToArray());
		Set(left, "CharacterInfo", Wire(info));
		UICharacterUpgradeInfo upgradeInfo = Child<UICharacterUpgradeInfo>(side1, "Side1_ButtonCharacterUpgrade");
		Caption(OnClick(Part(upgradeInfo, upgradeInfo.transform, "UpgradeEnable", "UpgradePrice"), upgradeInfo.OnUpgrade), 906);
		Part(upgradeInfo, upgradeInfo.transform, "UpgradeDisable", "NeedAmount", "CurrentGauge");
		Set(left, "Side1_ButtonCharacterUpgrade", Wire(upgradeInfo));
		Caption(OnClick(Part(left, side1, "Side1_Back"), left.OnBack), 911);

		Transform side3 = Part(left, l, "Side3", "TagMatchTitle").transform;
		Part(left, side3, "TagMatchRewardInfo", "TagMatchReward", "TagMatchRewardChest", "TagMatchRewardChestAmount");
		Part(left, side3, "TagMatchCoolTimeInfo", "TagMatchCoolTime");
		Caption(OnClick(Node("Side3_Back", side3), left.OnBack), 911);

		UIScrollView_CharacterReady ready = Child<UIScrollView_CharacterReady>(l, "CharacterReadyList");
		Set(ready, "contentsParent", Row(ready.transform, "ReadyContents"));
		Set(ready, "item", Template<UIScrollItem_Character>(ready.transform, "ReadyItem").gameObject);
		Set(left, "CharacterReadyList", ready);

		Animation startAnimation = Add<Animation>(Node("Button_StartPlayAvailable", l));
		foreach (string clip in new[] { "UI_Button_Available_Play_In_01", "UI_Button_Available_Play_01", "UI_Button_Available_Play_Out_01" })
		{
			startAnimation.AddClip(Clip(clip, 0.3f), clip);
		}
		Set(left, "Button_StartPlayAvailable", OnClick(startAnimation.gameObject, left.OnStartPlay));

		UILeftWorldTour worldTour = Wire(Child<UILeftWorldTour>(l, "Side4"));
		Add<TweenCurvePosition>(Get<GameObject>(worldTour, "WorldMap"));
		var locations = new GameObject[2];
		for (int i = 0; i < locations.Length; i++)
		{
			UILocation location = Wire(Child<UILocation>(Get<GameObject>(worldTour, "WorldMap").transform, "Location" + (i + 1)));
			Set(location, "LocationIndex", i + 1);
			locations[i] = location.gameObject;
		}
		Set(worldTour, "LocationList", locations);
		var enemies = new UIWorldTourCharacter[3];
		for (int i = 0; i < enemies.Length; i++)
		{
			enemies[i] = WorldTourCharacter(worldTour.transform, "Enemy" + (i + 1));
		}
		Set(worldTour, "characterList", enemies);
		Caption(OnClick(Node("Side4_Back", worldTour.transform), left.OnBack), 911);
		Set(left, "Side4", worldTour);

		Wire(left);
		Caption(Get<GameObject>(left, "Button_Start"), 905);
		OnClick(Get<GameObject>(left, "Button_Start"), left.OnStartPlay);

		BuildLobbyRight(right);
	}

	static void BuildLobbyRight(UILobbyRight right)
	{
		Transform r = right.transform;
		Transform main = Part(right, r, "Main").transform;
		UnityAction[] modes = { right.OnGameModeBattle, right.OnGameMode1on1, right.OnGameModeTagMatch, right.OnGameModeWorldTour };
		int[] captions = { 901, 902, 904, 903 };
		for (int i = 1; i <= 4; i++)
		{
			Label(OnClick(Part(right, main, "Main_Button_Mode" + i), modes[i - 1]).transform, "ModeCaption" + i, "", captions[i - 1]);
		}

		Transform side1 = Part(right, r, "Side1").transform;
		UICharacterSelect select = Child<UICharacterSelect>(side1, "Side1_CharacterSelect");
		Transform selectInfo = Part(select, select.transform, "SelectInfo").transform;
		OnClick(Part(select, selectInfo, "ButtonSelect", "Text_Select"), select.OnSelectCharacter);
		Transform vs = Part(select, selectInfo, "ButtonSelectVS").transform;
		OnClick(Node("ButtonSelectP1", vs), select.OnSelectCharacterP1);
		OnClick(Node("ButtonSelectP2", vs), select.OnSelectCharacterP2);
		Caption(OnClick(Part(select, selectInfo, "ButtonBuy", "Text_Price", "Price_Icon"), select.OnBuy), 912);
		Caption(OnClick(Part(select, selectInfo, "ButtonUpgrade", "UpgradeEnableNotify"), select.OnUpgrade), 906);
		Set(select, "CharacterScrollView", ScrollView<UIScrollView_Character, UIScrollItem_Character>(select.transform, "CharacterScrollView"));
		Set(right, "Side1_CharacterSelect", Wire(select));

		UICharacterUpgrade upgrade = Child<UICharacterUpgrade>(side1, "Side1_CharacterUpgrade");
		UIWeaponUpgradePart weapon = Child<UIWeaponUpgradePart>(upgrade.transform, "WeaponUpgrade");
		GameObject available = OnClick(Part(weapon, weapon.transform, "WeaponAvailable", "UpgradePrice", "WeaponIcon1", "StarTurnOnAvailable"), weapon.OnUpgrade);
		Caption(available, 906);
		Part(weapon, weapon.transform, "WeaponUnable", "CurrentFillAmount", "CurrentCount", "WeaponIcon2", "StarTurnOnUnable");
		Stars(Get<GameObject>(weapon, "StarTurnOnAvailable").transform, "Star");
		Stars(Get<GameObject>(weapon, "StarTurnOnUnable").transform, "Star");
		Set(upgrade, "WeaponUpgrade", Wire(weapon));
		UISkillPart skillPart = Child<UISkillPart>(upgrade.transform, "Skill");
		Set(skillPart, "SkillScrollView", ScrollView<UIScrollView_Skill, UIScrollItem_Skill>(skillPart.transform, "SkillScrollView"));
		Caption(OnClick(Part(skillPart, skillPart.transform, "buttonEquip"), skillPart.OnSelectSkill), 907);
		Set(upgrade, "Skill", Wire(skillPart));
		Set(right, "Side1_CharacterUpgrade", Wire(upgrade));

		Transform side4 = Part(right, r, "Side4").transform;
		Set(right, "Side4_WorldTourRound", ScrollView<UIScrollView_WorldTourRound, UIScrollItem_WorldTourRound>(side4, "Side4_WorldTourRound"));
		Wire(right);
	}

	// the upgrade popup (built plain by the popups' part): each page's parts under its page, five
	// stars a level, the star effect, and the clips whose events show the earned star and then close
	// the popup
	static void BuildUpgradePopup(GameObject popup)
	{
		UIPopup_Upgrade upgrade = popup.GetComponent<UIPopup_Upgrade>();
		Add<AudioSource>(popup);
		Animation animation = Add<Animation>(popup);
		animation.playAutomatically = false;
		string[] clips = { "UI_Upgrade_Ninja_01", "UI_Upgrade_Weapon_01", "UI_Upgrade_Skill_01" };
		string[] pages = { "character", "weapon", "skill" };
		for (int i = 0; i < pages.Length; i++)
		{
			Transform part = Get<GameObject>(upgrade, pages[i] + "Part").transform;
			foreach (Transform child in popup.transform.Cast<Transform>().ToList())
			{
				if (child.name.StartsWith(pages[i]) && child != part)
				{
					child.SetParent(part, false);
				}
			}
			foreach (GameObject star in Stars(Get<GameObject>(upgrade, pages[i] + "Lv").transform, "Star"))
			{
				Add<Image>(star);
			}
			AnimationClip clip = Clip(clips[i], 2f);
			clip.AddEvent(new AnimationEvent { time = 1f, functionName = "OnStartAttach" });
			clip.AddEvent(new AnimationEvent { time = 2f, functionName = "OnFinish" });
			animation.AddClip(clip, clips[i]);
		}
		Animation effect = Add<Animation>(Get<GameObject>(upgrade, "upgradeStarEffect"));
		effect.playAutomatically = false;
		effect.AddClip(Clip("UI_Star_GetStar_01", 1f), "UI_Star_GetStar_01");
	}

	// a scroll view as the code reads it: a horizontal ScrollRect whose content lays its items out
	// in a row, a centre mark, the item template, and the left and right buttons
	static V ScrollView<V, I>(Transform parent, string name) where V : UIScrollViewBase where I : Component
	{
		GameObject view = Node(name, parent);
		Add<ScrollRect>(view).vertical = false;
		V scroll = Add<V>(view);
		Set(scroll, "contentsParent", Row(view.transform, name + "Contents"));
		Set(scroll, "contentsCenter", Node(name + "Center", view.transform));
		I item = Add<I>(Node(name + "Item", view.transform, false));
		Transform t = item.transform;
		if (item is UIScrollItem_Skill skill)
		{
			Caption(OnClick(Part(skill, t, "UpgradeAvailable", "UpgradePrice"), skill.OnUpgrade), 906);
			Part(skill, t, "UnAvailable", "CurrentFillAmount", "CurrentCount");
			Stars(Part(skill, t, "StarTurnOnAvailable").transform, "Star");
			Caption(Part(skill, t, "character", "character_Icon"), 923);
		}
		else if (item is UIScrollItem_Character character)
		{
			Part(character, t, "skill", "skill_Icon");
			Part(character, t, "upperSelectNo", "upperSelectNoText");
		}
		else if (item is UIScrollItem_WorldTourRound round)
		{
			OnClick(round.gameObject, round.OnStartGame);
		}
		Set(scroll, "item", Wire(item).gameObject);
		Wire(scroll);
		OnClick(Node(name + "Left", view.transform), scroll.OnSelectLeft);
		OnClick(Node(name + "Right", view.transform), scroll.OnSelectRight);
		return scroll;
	}

	static GameObject Row(Transform parent, string name)
	{
		GameObject row = Node(name, parent);
		Add<HorizontalLayoutGroup>(row);
		return row;
	}

	// the five level stars under a container, each a "*" that shows while the code turns it on
	static List<GameObject> Stars(Transform parent, string name)
	{
		var stars = new List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			stars.Add(Label(parent, name + (i + 1), "*").gameObject);
			stars[i].SetActive(false);
		}
		return stars;
	}

	static UIWorldTourCharacter WorldTourCharacter(Transform parent, string name)
	{
		UIWorldTourCharacter character = Wire(Child<UIWorldTourCharacter>(parent, name));
		foreach (string part in new[] { "characterLv", "weaponLv", "skillLv" })
		{
			Stars(Get<GameObject>(character, part).transform, "Star");
		}
		return character;
	}
}
