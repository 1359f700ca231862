/*
 * The start, continued: the tutorial (UITutorialManager with its blocker, the button parent above it,
 * the arrows and the step texts), and the real buttons it leads over.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	// the tutorial leads over the real buttons of the lobby, the play UI and the result popup; it lifts
	// each above the blocker under its ButtonParent and listens on its Button
	static void BuildTutorial(UITutorialManager tutorial, UILobbyLeft left, UILobbyRight right, UIPlay play, UIPopupManager popups)
	{
		Add<Image>(Node("Blocker", tutorial.transform));
		Set(tutorial, "Blocker", tutorial.transform.Find("Blocker").gameObject);
		GameObject description = Node("Description", tutorial.transform);
		Set(tutorial, "Description", description);
		Set(tutorial, "DescText", Label(description.transform, "DescText", ""));
		Set(tutorial, "ButtonBattle", Get<GameObject>(right, "Main_Button_Mode4"));
		Set(tutorial, "WorldTourRound", Get<UIScrollView_WorldTourRound>(right, "Side4_WorldTourRound"));
		UICharacterSelect select = Get<UICharacterSelect>(right, "Side1_CharacterSelect");
		Set(tutorial, "ButtonCharacterSelect", Get<GameObject>(select, "ButtonSelect"));
		Set(tutorial, "ButtonUpgrade", Get<GameObject>(select, "ButtonUpgrade"));
		Set(tutorial, "ButtonSkillEquip", Get<GameObject>(Get<UISkillPart>(Get<UICharacterUpgrade>(right, "Side1_CharacterUpgrade"), "Skill"), "buttonEquip"));
		Set(tutorial, "ButtonPlay", Get<GameObject>(left, "Button_StartPlayAvailable"));
		Set(tutorial, "ButtonBack", Get<GameObject>(left, "Side1_Back"));

		// the first attack's button takes taps only in its step, where the tutorial attacks itself;
		// then the play UI's attack button stays above the blocker for the rest of the match
		GameObject attack = Node("ButtonAttack", play.transform);
		Add<Image>(attack).raycastTarget = false;
		Add<Button>(attack);
		Set(tutorial, "ButtonAttack", attack);
		Set(tutorial, "ButtonAttack2", Get<GameObject>(play, "AttackRed"));
		// the result's chest buttons: claim the chest, then open it
		UIPopup_GameResult result = Get<GameObject>(popups, "Popup_GameResult").GetComponent<UIPopup_GameResult>();
		Set(tutorial, "ButtonOpenChest", Get<GameObject>(result, "buttonOpen"));
		Set(tutorial, "ButtonOpenChest2", Get<GameObject>(result, "buttonShowAds"));

		var codes = new int[14];
		for (int i = 0; i < codes.Length; i++)
		{
			codes[i] = 801 + i;
		}
		Set(tutorial, "DescCode", codes);
		Wire(tutorial);
	}
}
