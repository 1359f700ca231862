/*
 * Holds the lobby page enum and passes Init, page changes and UI messages to each lobby half in
 * lobbyList, in array order.
 */
using UnityEngine;

public class UIMain : MonoBehaviour
{
	public enum UIPage
	{
		page_Main,
		page_CharacterSelect,
		page_CharacterUpgrade,
		page_WorldTour,
		page_WorldTourCharacterSelect,
		page_Play
	}

	[SerializeField]
	private UILobby[] lobbyList;

	private int currentSelectCharacterIndex;

	public int GetCurrentSelectCharacterIndex => currentSelectCharacterIndex;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Refreshes the gem and gold display each time this object is enabled.
	/// </summary>
	public void OnEnable()
	{
		UIManager.instance.GetGoldGem.SetGem(UserDataManager.instance.GetGem());
		UIManager.instance.GetGoldGem.SetGold(UserDataManager.instance.GetGold());
	}

	public void FirstInit()
	{
	}

	/// <summary>
	/// Every lobby half is initialised before the currency display is refreshed.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < lobbyList.Length; i++)
		{
			lobbyList[i].Init();
		}
		UIManager.instance.GetGoldGem.SetGem(UserDataManager.instance.GetGem());
		UIManager.instance.GetGoldGem.SetGold(UserDataManager.instance.GetGold());
	}

	public void ChangeLobbyPage(UIPage page)
	{
		for (int i = 0; i < lobbyList.Length; i++)
		{
			lobbyList[i].ChangePage(page);
		}
	}

	/// <summary>
	/// The lobby halves handle the message before this class stores the selected character index or
	/// updates rank points.
	/// </summary>
	public void OnMessage(UIMessage message)
	{
		for (int i = 0; i < lobbyList.Length; i++)
		{
			lobbyList[i].OnMessage(message);
		}
		if (message.messageID == UIMessageDefine.CurrentCharacterSelect)
		{
			currentSelectCharacterIndex = message.param1;
		}
		else if (message.messageID == UIMessageDefine.MyRankLoad)
		{
			UIManager.instance.GetGoldGem.SetRankPoint(RankDataManager.instance.GetMyScore);
		}
	}
}
