/*
 * Drives the right half of the lobby: the mode buttons on the main page, the character select and
 * upgrade side panels, and the world tour round list. Each mode button sets the game mode in
 * GameManager before asking UIManager for the page change. Messages go to only one active side
 * panel. WorldTourRoundInfo, sent by the left half, decides whether the round list is just
 * positioned or shown with a timed city clear banner.
 */
using System.Collections;
using UnityEngine;

public class UILobbyRight : UILobby
{
	[SerializeField]
	private GameObject Main;
	[SerializeField]
	private GameObject Main_Button_Mode1;
	[SerializeField]
	private GameObject Main_Button_Mode2;
	[SerializeField]
	private GameObject Main_Button_Mode3;
	[SerializeField]
	private GameObject Main_Button_Mode4;
	[SerializeField]
	private GameObject Side1;
	[SerializeField]
	private UICharacterSelect Side1_CharacterSelect;
	[SerializeField]
	private UICharacterUpgrade Side1_CharacterUpgrade;
	[SerializeField]
	private GameObject Side4;
	[SerializeField]
	private UIScrollView_WorldTourRound Side4_WorldTourRound;
	[SerializeField]
	private GameObject CityClear;

	private void Awake()
	{
		// Sub-panels start hidden because OnMessage routes messages by their active flags.
		Side1_CharacterSelect.gameObject.SetActive(false);
		Side1_CharacterUpgrade.gameObject.SetActive(false);
		Side4_WorldTourRound.gameObject.SetActive(false);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void Init()
	{
		Side1_CharacterSelect.Init();
		Side1_CharacterUpgrade.Init();
		Side4_WorldTourRound.InitList();
		// The clear banner starts hidden; only ShowCityClear shows it.
		CityClear.SetActive(false);
	}

	public override void ChangePage(UIMain.UIPage page)
	{
		switch (page)
		{
			case UIMain.UIPage.page_Main:
				Main.SetActive(true);
				Main_Button_Mode1.SetActive(true);
				Main_Button_Mode2.SetActive(true);
				Main_Button_Mode3.SetActive(true);
				Main_Button_Mode4.SetActive(true);
				Side1.SetActive(false);
				// Returning to the main page clears whatever the select panel was holding.
				Side1_CharacterSelect.ResetCharacterSelectInfo();
				Side4.SetActive(false);
				break;
			case UIMain.UIPage.page_CharacterSelect:
				Main.SetActive(false);
				Side1.SetActive(true);
				Side1_CharacterSelect.gameObject.SetActive(true);
				Side1_CharacterUpgrade.gameObject.SetActive(false);
				Side4.SetActive(false);
				break;
			case UIMain.UIPage.page_CharacterUpgrade:
				Main.SetActive(false);
				Side1.SetActive(true);
				Side1_CharacterSelect.gameObject.SetActive(false);
				Side1_CharacterUpgrade.gameObject.SetActive(true);
				Side4.SetActive(false);
				break;
			case UIMain.UIPage.page_WorldTour:
				Main.SetActive(false);
				Side1.SetActive(false);
				Side1_CharacterSelect.gameObject.SetActive(false);
				Side1_CharacterUpgrade.gameObject.SetActive(false);
				Side4.SetActive(true);
				Side4_WorldTourRound.gameObject.SetActive(true);
				// Entering world tour also clears the select panel's selection.
				Side1_CharacterSelect.ResetCharacterSelectInfo();
				break;
			case UIMain.UIPage.page_WorldTourCharacterSelect:
				Main.SetActive(false);
				Side1.SetActive(true);
				Side1_CharacterSelect.gameObject.SetActive(true);
				Side1_CharacterUpgrade.gameObject.SetActive(false);
				Side4.SetActive(false);
				break;
			case UIMain.UIPage.page_Play:
				Main.SetActive(false);
				Side1.SetActive(false);
				break;
		}
	}

	public override void OnMessage(UIMessage message)
	{
		// Only one side panel gets the message, picked by which is active; the upgrade panel wins
		// if both are.
		if (Side1_CharacterUpgrade.gameObject.activeSelf)
		{
			Side1_CharacterUpgrade.OnMessage(message);
		}
		else if (Side1_CharacterSelect.gameObject.activeSelf)
		{
			Side1_CharacterSelect.OnMessage(message);
		}
		if (message.messageID == UIMessageDefine.WorldTourRoundInfo)
		{
			Side4.SetActive(true);
			Side4_WorldTourRound.gameObject.SetActive(true);
			// param1 0 means no new location was cleared, so the list is only positioned.
			if (message.param1 == 0)
			{
				Side4_WorldTourRound.SetRoundPosition(GameManager.instance.LastPlayWorldRound, 0);
			}
			else
			{
				StartCoroutine(ShowCityClear());
			}
		}
	}

	public void OnGameModeBattle()
	{
		GameManager.instance.SetGameMode(GameManager.GameMode.Mode_Battle);
		UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterSelect);
		SoundManager.instance.PlayButtonClick();
	}

	public void OnGameMode1on1()
	{
		GameManager.instance.SetGameMode(GameManager.GameMode.Mode_1on1);
		UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterSelect);
		SoundManager.instance.PlayButtonClick();
	}

	public void OnGameModeTagMatch()
	{
		GameManager.instance.SetGameMode(GameManager.GameMode.Mode_TagMatch);
		UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterSelect);
		SoundManager.instance.PlayButtonClick();
	}

	public void OnGameModeWorldTour()
	{
		GameManager.instance.SetGameMode(GameManager.GameMode.Mode_WorldTour);
		UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTour);
		SoundManager.instance.PlayButtonClick();
	}

	/// <summary>
	/// Positions the round list with -1 while the clear banner shows for two seconds, then
	/// repositions it with 0 and hides the banner.
	/// </summary>
	private IEnumerator ShowCityClear()
	{
		Side4_WorldTourRound.SetRoundPosition(GameManager.instance.LastPlayWorldRound, -1);
		CityClear.SetActive(true);
		yield return new WaitForSeconds(2f);
		Side4_WorldTourRound.SetRoundPosition(GameManager.instance.LastPlayWorldRound, 0);
		CityClear.SetActive(false);
	}
}
