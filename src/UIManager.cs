/*
 * Coordinates the lobby, play and gold/gem UI panels as a singleton and handles the Escape key as
 * a back step. ChangeLobbyPage switches which panels are visible and records the page in
 * currentPage. GoToBack reads that page to decide whether to close a popup, move to a parent page
 * or report that nothing was consumed. FirstInit and Init set up the child panels, and Init then
 * opens the main page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIManager : MonoBehaviourSingleton<UIManager>
{
	[SerializeField]
	private UIMain UI_Main;

	[SerializeField]
	private UIPlay UI_Play;

	[SerializeField]
	private UIPopupManager UI_Popup;

	[SerializeField]
	private UIGoldGem UI_GoldGem;

	[SerializeField]
	private UITutorialManager UI_TutorialManager;

	[SerializeField]
	private GameObject BGTransition;

	[SerializeField]
	private Material MatUIDefault;

	[SerializeField]
	private Material MatUIGrayScale;

	[SerializeField]
	private Camera UICamera;

	/// <summary>
	/// Holds the enum's zero value until ChangeLobbyPage first assigns it. Both ChangeLobbyPage and
	/// GoToBack branch on it.
	/// </summary>
	private UIMain.UIPage currentPage;

	/// <summary>
	/// Only ever set to true in this class, so CheckShowDailyMissionPopup opens the popup at most
	/// once per component instance.
	/// </summary>
	private bool showDailyMissionPopup = false;

	public UIPlay GetPlayUI { get { return UI_Play; } }

	public UIMain GetMainUI { get { return UI_Main; } }

	public UIPopupManager GetPopup { get { return UI_Popup; } }

	public UIGoldGem GetGoldGem { get { return UI_GoldGem; } }

	public GameObject GetBGTransition { get { return BGTransition; } }

	public UITutorialManager GetUITutorialManager { get { return UI_TutorialManager; } }

	public UIMain.UIPage GetCurrentPage { get { return currentPage; } }

	public Camera GetUICamera { get { return UICamera; } }

	/// <summary>
	/// Type 1 selects the grayscale material. Every other value, including 0 or a negative number,
	/// returns the default material.
	/// </summary>
	public Material GetUIMaterial(int type)
	{
		if (type == 1)
		{
			return MatUIGrayScale;
		}

		return MatUIDefault;
	}

	void Start()
    {
		// Covers this object and its active descendants in depth-first order. The i + 2 lookup
		// therefore expects the Text to sit exactly two transforms after each Icon_Notice.
		var children = GetComponentsInChildren<Transform>();

		for(int i=0; i<children.Length; i++)
		{
			Debug.Log("主页=" + children[i].name);
			if (children[i].name == "Rank")
			{
				children[i].gameObject.SetActive(false);
			}
			if (children[i].name == "Icon_Notice")
			{
				children[i + 2].GetComponent<Text>().text = "新";
			}
		}
	}

	// Update is called once per frame
	void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			// A true result means the back press was consumed. Only when nothing was consumed does
			// the code call the static QuiteGame method on the current Android activity.
			if (GoToBack())
			{

			}
			else
			{
				AndroidJavaObject curActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
				curActivity.CallStatic("QuiteGame");
			}
		}
	}

	/// <summary>
	/// The play UI is not set up here; ChangeLobbyPage sets it up each time the play page opens.
	/// </summary>
	public void FirstInit()
	{
		UI_Main.FirstInit();
		UI_Popup.FirstInit();
		UI_GoldGem.FirstInit();
	}

	/// <summary>
	/// Opens the main page through UIMain directly, so currentPage is left unchanged.
	/// </summary>
	public void Init()
	{
		UI_Main.gameObject.SetActive(true);
		UI_Play.gameObject.SetActive(false);

		UI_Main.Init();
		UI_Popup.Init();

		instance.SetEnableGoldGemPopup(true);
		UI_Main.ChangeLobbyPage(UIMain.UIPage.page_Main);
	}

	public void ChangeLobbyPage(UIMain.UIPage page)
	{
		// Leaving the play page restores the lobby panels and the gold/gem bar, which the play
		// branch below hides.
		if (currentPage == UIMain.UIPage.page_Play && page != UIMain.UIPage.page_Play)
		{
			UI_Main.gameObject.SetActive(true);
			UI_Play.gameObject.SetActive(false);
			UI_GoldGem.gameObject.SetActive(true);
		}

		// The old page is kept so that a move from character select to main can still be detected
		// after currentPage is overwritten.
		var befPage = currentPage;
		currentPage = page;

		if (page == UIMain.UIPage.page_Play)
		{
			UI_Main.gameObject.SetActive(false);
			UI_Play.gameObject.SetActive(true);
			UI_GoldGem.gameObject.SetActive(false);

			UI_Play.Init();
		}
		else
		{
			instance.SetEnableGoldGemPopup(true);
			UI_Main.ChangeLobbyPage(page);
		}

		// For example, page_CharacterSelect to page_Main runs the daily mission check, while
		// page_WorldTour to page_Main does not.
		if (befPage == UIMain.UIPage.page_CharacterSelect && page == UIMain.UIPage.page_Main)
		{
			CheckShowDailyMissionPopup();
		}
	}

	public void OnMessage(UIMessage message)
	{
		UI_Main.OnMessage(message);
	}

	public void ShowGoldGem(bool enable)
	{
		UI_GoldGem.gameObject.SetActive(enable);
	}

	public void SetEnableGoldGemPopup(bool enable)
	{
		UI_GoldGem.SetEnable(enable);
	}

	/// <summary>
	/// Order matters here. The play page and tutorial state block back entirely, and an open popup
	/// is closed before any page changes. Only the listed pages map to a parent page; any other
	/// page, such as main, returns false.
	/// </summary>
	public bool GoToBack()
	{
		if (currentPage == UIMain.UIPage.page_Play)
		{
			return false;
		}

		if (GameManager.instance.IsTutorialState)
		{
			return false;
		}

		if (UI_Popup.ClosePopup(true))
			return true;

		if (currentPage == UIMain.UIPage.page_CharacterSelect)
		{
			ChangeLobbyPage(UIMain.UIPage.page_Main);
			return true;
		}
		else if (currentPage == UIMain.UIPage.page_CharacterUpgrade)
		{
			// Upgrade returns to the character select screen that matches the current game mode.
			if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
			{
				UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTourCharacterSelect);
			}
			else
			{
				UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_CharacterSelect);
			}
			return true;
		}
		else if (currentPage == UIMain.UIPage.page_WorldTour)
		{
            UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_Main);
			return true;
		}
		else if (currentPage == UIMain.UIPage.page_WorldTourCharacterSelect)
		{
            UIManager.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTour);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Requires a finished tutorial and IsFinishCompletMission reporting false.
	/// </summary>
	public void CheckShowDailyMissionPopup()
    {
		if (Immortal<UserDataManager>.instance.GetTutorialFinish() == false)
        {
			return;
        }

		if (Immortal<UserDataManager>.instance.IsFinishCompletMission() == false)
		{
			if (showDailyMissionPopup == false)
			{
				showDailyMissionPopup = true;
				UI_Popup.OpenPopup_DailyMission();
			}
		}
	}
}
