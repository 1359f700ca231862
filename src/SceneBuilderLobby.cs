/*
 * The start, continued: the lobby pages (UILobbyLeft and UILobbyRight with their character, upgrade
 * and world-tour parts) and the currency bar, with the buttons bound to the handlers the scene binds.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildLobby(UILobbyLeft left, UILobbyRight right)
	{
		UIScrollView_CharacterReady ready = Child<UIScrollView_CharacterReady>(left.transform, "CharacterReadyList");
		Set(ready, "contentsParent", Row(ready.transform, "ReadyContents"));
		Set(ready, "item", Template<UIScrollItem_Character>(ready.transform, "ReadyItem").gameObject);
		Set(left, "CharacterReadyList", ready);

		Animation startAnimation = Add<Animation>(Node("Button_StartPlayAvailable", left.transform));
		foreach (string clip in new[] { "UI_Button_Available_Play_In_01", "UI_Button_Available_Play_01", "UI_Button_Available_Play_Out_01" })
		{
			startAnimation.AddClip(Clip(clip, 0.3f), clip);
		}
		Set(left, "Button_StartPlayAvailable", OnClick(startAnimation.gameObject, left.OnStartPlay));

		UICharacterInfo info = Child<UICharacterInfo>(left.transform, "CharacterInfo");
		Set(info, "StartTurnOn", Stars(info.transform, "Stars").ToArray());
		Set(left, "CharacterInfo", Wire(info));

		UILeftWorldTour worldTour = Wire(Child<UILeftWorldTour>(left.transform, "Side4"));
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
		Set(left, "Side4", worldTour);

		Wire(left);
		Label(Get<GameObject>(left, "Button_Start").transform, "StartCaption", "", 905);
		OnClick(Get<GameObject>(left, "Button_Start"), left.OnStartPlay);
		OnClick(Get<GameObject>(left, "Side1_Back"), left.OnBack);
		OnClick(Get<GameObject>(left, "Main_ChestShop"), left.OpenChestShop);
		OnClick(Get<GameObject>(left, "NickName"), left.OpenChangeNickName);
		OnClick(Node("Button_Ranking", left.transform), left.OpenRanking);
		Label(Get<GameObject>(left, "Main_ChestShop").transform, "ChestShopCaption", "", 908);
		Label(left.transform.Find("Button_Ranking"), "RankingCaption", "", 909);
		Label(Get<GameObject>(left, "Main_Setting").transform, "SettingCaption", "", 910);
		Label(Get<GameObject>(left, "Main_DailyMission").transform, "MissionCaption", "", 915);
		Label(Get<GameObject>(left, "Side1_Back").transform, "BackCaption", "", 911);
		UIRotationAd rotation = Get<UIRotationAd>(left, "RotationAdReward");
		OnClick(Get<GameObject>(rotation, "ButtonClaim"), rotation.OnGetItem);
		UICharacterUpgradeInfo upgradeInfo = Get<UICharacterUpgradeInfo>(left, "Side1_ButtonCharacterUpgrade");
		OnClick(Get<GameObject>(upgradeInfo, "UpgradeEnable"), upgradeInfo.OnUpgrade);

		BuildLobbyRight(right);
	}

	static void BuildLobbyRight(UILobbyRight right)
	{
		UICharacterSelect select = Child<UICharacterSelect>(right.transform, "Side1_CharacterSelect");
		Set(select, "CharacterScrollView", ScrollView<UIScrollView_Character, UIScrollItem_Character>(select.transform, "CharacterScrollView"));
		Wire(select);
		OnClick(Get<GameObject>(select, "ButtonSelect"), select.OnSelectCharacter);
		OnClick(Node("ButtonSelectP1", Get<GameObject>(select, "ButtonSelectVS").transform), select.OnSelectCharacterP1);
		OnClick(Node("ButtonSelectP2", Get<GameObject>(select, "ButtonSelectVS").transform), select.OnSelectCharacterP2);
		OnClick(Get<GameObject>(select, "ButtonBuy"), select.OnBuy);
		OnClick(Get<GameObject>(select, "ButtonUpgrade"), select.OnUpgrade);
		Label(Get<GameObject>(select, "ButtonUpgrade").transform, "UpgradeCaption", "", 906);
		Set(right, "Side1_CharacterSelect", select);

		UICharacterUpgrade upgrade = Child<UICharacterUpgrade>(right.transform, "Side1_CharacterUpgrade");
		UIWeaponUpgradePart weapon = Wire(Child<UIWeaponUpgradePart>(upgrade.transform, "WeaponUpgrade"));
		Set(upgrade, "WeaponUpgrade", weapon);
		Stars(Get<GameObject>(weapon, "StarTurnOnAvailable").transform, "Star");
		Stars(Get<GameObject>(weapon, "StarTurnOnUnable").transform, "Star");
		OnClick(Get<GameObject>(weapon, "WeaponAvailable"), weapon.OnUpgrade);
		UISkillPart skillPart = Child<UISkillPart>(upgrade.transform, "Skill");
		Set(skillPart, "SkillScrollView", ScrollView<UIScrollView_Skill, UIScrollItem_Skill>(skillPart.transform, "SkillScrollView"));
		Wire(skillPart);
		Set(upgrade, "Skill", skillPart);
		OnClick(Get<GameObject>(skillPart, "buttonEquip"), skillPart.OnSelectSkill);
		Label(Get<GameObject>(skillPart, "buttonEquip").transform, "EquipCaption", "", 907);
		Set(right, "Side1_CharacterUpgrade", upgrade);

		Set(right, "Side4_WorldTourRound", ScrollView<UIScrollView_WorldTourRound, UIScrollItem_WorldTourRound>(right.transform, "Side4_WorldTourRound"));

		Wire(right);
		OnClick(Get<GameObject>(right, "Main_Button_Mode1"), right.OnGameModeBattle);
		OnClick(Get<GameObject>(right, "Main_Button_Mode2"), right.OnGameMode1on1);
		OnClick(Get<GameObject>(right, "Main_Button_Mode3"), right.OnGameModeTagMatch);
		OnClick(Get<GameObject>(right, "Main_Button_Mode4"), right.OnGameModeWorldTour);
		int[] captions = { 901, 902, 904, 903 };
		for (int i = 1; i <= 4; i++)
		{
			Label(Get<GameObject>(right, "Main_Button_Mode" + i).transform, "ModeCaption" + i, "", captions[i - 1]);
		}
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
		I item = Template<I>(view.transform, name + "Item");
		Wire(scroll);
		Set(scroll, "item", item.gameObject);
		OnClick(Node(name + "Left", view.transform), scroll.OnSelectLeft);
		OnClick(Node(name + "Right", view.transform), scroll.OnSelectRight);
		if (item is UIScrollItem_Skill skill)
		{
			Stars(Get<GameObject>(skill, "StarTurnOnAvailable").transform, "Star");
			OnClick(Get<GameObject>(skill, "UpgradeAvailable"), skill.OnUpgrade);
		}
		else if (item is UIScrollItem_WorldTourRound round)
		{
			OnClick(round.gameObject, round.OnStartGame);
		}
		return scroll;
	}

	static GameObject Row(Transform parent, string name)
	{
		GameObject row = Node(name, parent);
		Add<HorizontalLayoutGroup>(row);
		return row;
	}

	// the five level stars under a container
	static System.Collections.Generic.List<GameObject> Stars(Transform parent, string name)
	{
		var stars = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			stars.Add(Node(name + (i + 1), parent));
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
