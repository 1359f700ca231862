/*
 * The start, continued: the play UI (UIPlay with its round result, pause and revive popups, the
 * attack buttons and the damage numbers) and the game-result popup with the animation whose events
 * the popup waits for.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildPlayUI(UIPlay play)
	{
		Transform ui = play.transform;
		foreach (string side in new[] { "Blue", "Red" })
		{
			// the level stars: 1on1 shows the PVP panel, the other modes the PVE one; a skill's stars hide with it
			foreach (string mode in new[] { "", "_PVE" })
			{
				GameObject levels = Node(side + (mode == "" ? "_PVP" : mode), ui);
				GameObject skill = Node(side + "_Skill" + mode, levels.transform);
				Set(play, levels.name, levels);
				Set(play, skill.name, skill);
				Set(play, side + "_WeaponLv" + mode, LabelRow(levels.transform, side + "_WeaponLv" + mode, 5, "Star", "*"));
				Set(play, side + "_SkillLv" + mode, LabelRow(skill.transform, side + "_SkillLv" + mode, 5, "Star", "*"));
			}
			Set(play, side + "_CharacterLv", LabelRow(ui.Find(side + "_PVP"), side + "_CharacterLv", 5, "Star", "*"));
			Set(play, "Score_" + side + "Base", LabelRow(ui, "Score_" + side + "Base", 3, "Base", ""));
			Set(play, "Score_" + side, LabelRow(ui, "Score_" + side, 3, "Point", side + " point"));
			GameObject characters = LabelRow(ui, "Character_" + side, CharacterCount, "Character", "");
			foreach (Transform slot in characters.transform)
			{
				Add<Image>(Node("Icon", Node("Frame", slot).transform));
			}
			Set(play, "Character_" + side, characters);
			foreach (string hp in new[] { "HP_" + side, "HP_" + side + "2" })
			{
				Slider bar = Add<Slider>(Node(hp, ui));
				bar.maxValue = 100f;
				bar.value = 100f;
				Set(play, hp, bar);
			}
			GameObject damage = Node("DamageUI" + side, ui);
			Add<Text>(damage);
			TweenCurveUITextAlpha fade = Add<TweenCurveUITextAlpha>(damage);
			fade.From = 1f;
			fade.To = 0f;
			TweenCurveScale pop = Add<TweenCurveScale>(damage);
			pop.From = new Vector3(1.5f, 1.5f, 1f);
			pop.To = Vector3.one;
			Set(play, "DamageUI" + side, damage);
		}

		GameObject result = Node("Pop_GameResult", ui);
		Set(play, "Pop_GameResult", result);
		foreach (string word in new[] { "RedWin", "RedLose", "BlueWin", "BlueLose", "RedScore", "BlueScore" })
		{
			Set(play, "Result_" + word, Label(result.transform, "Result_" + word, word.Replace("Red", "Red ").Replace("Blue", "Blue ")).gameObject);
		}

		// the texts that OnGamePause fills are the 3rd, 5th and 7th transforms below the popup
		GameObject pause = Node("Pop_GamePause", ui);
		Transform panel = Node("Panel", pause.transform).transform;
		Label(Node("Title", panel).transform, "Text", "");
		Label(OnClick(Node("Button_Continue", panel), play.OnGameContinue).transform, "Text", "");
		Label(OnClick(Node("Button_Exit", panel), play.OnExitGame).transform, "Text", "");
		Set(play, "Pop_GamePause", pause);
		Set(play, "Button_Pause", OnClick(Node("Button_Pause", ui), play.OnGamePause));

		UIPopup_Revive revive = Wire(Add<UIPopup_Revive>(Node("Pop_GameRevive", ui)));
		foreach (string button in new[] { "buttomAds", "buttomGem" })
		{
			Label(OnClick(Get<GameObject>(revive, button), revive.OnRevive).transform, "Text", "", 919);
		}
		Add<TweenCurveUIColor>(Get<Image>(revive, "gauge").gameObject);
		Set(play, "Pop_GameRevive", revive.gameObject);

		// AttackRed attacks and AttackBlue throws the skill; UIPlay adds their press handlers itself
		Set(play, "AttackRed", Node("AttackRed", ui));
		Set(play, "AttackBlue", Node("AttackBlue", ui));
		Set(play, "SkillBlue", Add<Image>(OnClick(Node("SkillBlue", ui), play.OnSkill01_PlayerBlue)));
		Set(play, "SkillRed", Add<Image>(OnClick(Node("SkillRed", ui), play.OnSkill01_PlayerRed)));
		Wire(play);
	}

	// a container with `count` children, each a label showing `text`
	static GameObject LabelRow(Transform parent, string name, int count, string child, string text)
	{
		GameObject row = Node(name, parent);
		for (int i = 1; i <= count; i++)
		{
			Label(row.transform, child + i, text);
		}
		return row;
	}

	// the popup's parts are wired already; this gives them their words, buttons and animations
	static void BuildGameResult(GameObject popup)
	{
		UIPopup_GameResult result = Wire(popup.GetComponent<UIPopup_GameResult>() ?? Add<UIPopup_GameResult>(popup));
		Animation animation = Add<Animation>(popup);
		animation.clip = EventClip("UI_Result_Root_01", 1.5f, 0.5f, "AccuireItem", 1f, "OnAnimTutorialOpen1", 1.5f, "OnAnimFinish");
		animation.AddClip(animation.clip, animation.clip.name);
		animation.AddClip(EventClip("UI_Result_Root_MoreChest_01", 1f, 0.5f, "OnAnimTutorialOpen2", 1f, "OnAnimFinish"), "UI_Result_Root_MoreChest_01");
		foreach (string part in new[] { "win", "defeat" })
		{
			GameObject shown = Get<GameObject>(result, part);
			Add<Animation>(shown);
			Label(shown.transform, "Text", part.ToUpper());
		}
		Label(Get<GameObject>(result, "loseNotification").transform, "Text", "Win a battle for a bigger chest!");
		Animation rankAnimation = Add<Animation>(Get<GameObject>(result, "Ranking"));
		foreach (string clip in new[] { "UI_Result_Ranking_UP_01", "UI_Result_Ranking_Down_01", "UI_Result_Ranking_Stay_02" })
		{
			rankAnimation.AddClip(Clip(clip, 0.5f), clip);
		}
		Add<TweenCurvePosition>(Get<Image>(result, "iconReward").gameObject);
		Label(OnClick(Get<GameObject>(result, "buttonSkip"), result.OnExit).transform, "Text", "", 920);
		Label(OnClick(Get<GameObject>(result, "buttonShowAds"), result.OnOpenChest).transform, "Text", "Open now");
		Label(OnClick(Get<GameObject>(result, "buttonOpen"), result.OnClaimChest).transform, "Text", "", 916);
		OnClick(Get<GameObject>(result, "ShareUI"), result.OnShareGIF);
	}
}
