/*
 * The start, continued: the lobby pages (UILobbyLeft and UILobbyRight with their character, upgrade and world-tour parts).
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SceneBuilder
{
	static void BuildLobby(UILobbyLeft left, UILobbyRight right)
	{
		Wire(left);
		Wire(right);
	}
}
