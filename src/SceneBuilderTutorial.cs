/*
 * The start, continued: the tutorial (UITutorialManager with its blocker, arrows and step texts).
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	// the tutorial leads over the real buttons of the lobby, the play UI and the result popup
	static void BuildTutorial(UITutorialManager tutorial, UILobbyLeft left, UILobbyRight right)
	{
		Add<Image>(Node("Blocker", tutorial.transform));
		Set(tutorial, "Blocker", tutorial.transform.Find("Blocker").gameObject);
		Set(tutorial, "ButtonBattle", Get<GameObject>(right, "Main_Button_Mode4"));
		Set(tutorial, "WorldTourRound", Get<UIScrollView_WorldTourRound>(right, "Side4_WorldTourRound"));
		UICharacterSelect select = Get<UICharacterSelect>(right, "Side1_CharacterSelect");
		Set(tutorial, "ButtonCharacterSelect", Get<GameObject>(select, "ButtonSelect"));
		Set(tutorial, "ButtonUpgrade", Get<GameObject>(select, "ButtonUpgrade"));
		Set(tutorial, "ButtonSkillEquip", Get<GameObject>(Get<UISkillPart>(Get<UICharacterUpgrade>(right, "Side1_CharacterUpgrade"), "Skill"), "buttonEquip"));
		Set(tutorial, "ButtonPlay", Get<GameObject>(left, "Button_StartPlayAvailable"));
		Set(tutorial, "ButtonBack", Get<GameObject>(left, "Side1_Back"));
		var codes = new int[14];
		for (int i = 0; i < codes.Length; i++)
		{
			codes[i] = 801 + i;
		}
		Set(tutorial, "DescCode", codes);
		Wire(tutorial);
	}
}
