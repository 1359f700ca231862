/*
 * The start, continued: the UI of scene 1 (the lobby pages, the play UI, the popups, the currency
 * bar and the tutorial), under UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	/// <summary>
	/// Builds the UI under the canvas in the order later steps read it: UIManager is recorded in
	/// built first so Scene&lt;UIManager&gt;() finds it, the lobby is built before the popups and
	/// the tutorial read its fields, and the popups before the tag match reward button and the
	/// upgrade popup. The currency bar gets an Add part for each of gold, gem and rank point, then
	/// Wire, after which its text fields get numeric changers and its effect objects particle
	/// systems. Last, UIManager receives each section and the UI camera and is wired.
	/// </summary>
	static void BuildUI(Transform prefabs)
	{
		GameObject canvas = uiRoot;
		UIManager ui = Add<UIManager>(canvas);
		built[typeof(UIManager)] = ui;
		Add<Camera>(Node("UICamera", canvas.transform));

		UIMain main = Add<UIMain>(Node("UIMain", canvas.transform));
		UILobbyLeft left = Child<UILobbyLeft>(main.transform, "UILobbyLeft");
		UILobbyRight right = Child<UILobbyRight>(main.transform, "UILobbyRight");
		Set(main, "lobbyList", new UILobby[] { left, right });
		BuildLobby(left, right);

		UIPlay play = Add<UIPlay>(Node("UIPlay", canvas.transform, false));
		BuildPlayUI(play);

		UIPopupManager popups = Add<UIPopupManager>(Node("UIPopupManager", canvas.transform));
		BuildPopups(popups);
		OnClick(Get<GameObject>(left, "TagMatchRewardInfo"), popups.OpenPopup_TagMatchInfo);
		BuildUpgradePopup(Get<GameObject>(popups, "Pop_Upgrade"));

		// the currency bar: each "+n" or "-n" shows while its Add part does
		UIGoldGem goldGem = Child<UIGoldGem>(canvas.transform, "UIGoldGem");
		foreach (string kind in new[] { "Gold", "Gem", "RankPoint" })
		{
			Part(goldGem, goldGem.transform, "Add" + kind, "Text_Add" + kind);
		}
		Wire(goldGem);
		Add<AudioSource>(goldGem.gameObject);
		foreach (string field in new[] { "Text_Gem", "Text_Gold", "Text_RankPoint" })
		{
			Add<UINumericChange>(Get<Text>(goldGem, field).gameObject);
		}
		foreach (string field in new[] { "Get_GoldEffect", "Get_GemEffect", "Get_RankPointEffect" })
		{
			Add<ParticleSystem>(Get<GameObject>(goldGem, field));
		}
		UITutorialManager tutorial = Add<UITutorialManager>(Node("UITutorialManager", canvas.transform));
		BuildTutorial(tutorial, left, right, play, popups);

		Set(ui, "UI_Main", main);
		Set(ui, "UI_Play", play);
		Set(ui, "UI_Popup", popups);
		Set(ui, "UI_GoldGem", goldGem);
		Set(ui, "UI_TutorialManager", tutorial);
		Set(ui, "UICamera", canvas.transform.Find("UICamera").GetComponent<Camera>());
		Wire(ui);
	}
}
