/*
 * The start, continued: the play UI (UIPlay with its revive popup) and the game-result popup.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildPlayUI(UIPlay play)
	{
		Wire(play);
	}

	static void BuildGameResult(GameObject popup)
	{
	}
}
