/*
 * The start, continued: the popups under UIPopupManager, and the goods prefabs under Resources "Prefab\\UI\\Goods".
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildPopups(UIPopupManager popups)
	{
		Wire(popups);
		BuildGameResult(Get<GameObject>(popups, "Popup_GameResult"));
	}

	static void BuildGoods(Transform goods)
	{
	}
}
