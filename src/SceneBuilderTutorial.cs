/*
 * The start, continued: the tutorial (UITutorialManager with its blocker, arrows and step texts).
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildTutorial(UITutorialManager tutorial)
	{
		Wire(tutorial);
	}
}
