/*
 * Draws one world tour round and decides whether it can be started. RefreshItem compares the row's
 * round number with the user's current round to pick one of three looks: the current round, an
 * earlier round, or a later round. OnStartGame and IsGameStart read those active flags back to
 * decide whether a start is allowed. InitItem stores the row and refreshes immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollItem_WorldTourRound : MonoBehaviour {

	[SerializeField]
	private GameObject Active;
	[SerializeField]
	private GameObject Disable;
	[SerializeField]
	private GameObject select;
	[SerializeField]
	private GameObject retryEnable;
	[SerializeField]
	private Text RoundName;
	[SerializeField]
	private Text Location;
	[SerializeField]
	private GameObject IconBoss;
	[SerializeField]
	private GameObject IconNormal;
	[SerializeField]
	private GameObject IconCleared;

	private TableWorldTourInfo info;

	void Awake()
	{

	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void InitItem(TableWorldTourInfo info)
	{
		this.info = info;
		RefreshItem();
	}

	public void RefreshItem()
	{
		// Every refresh clears the selection and the retry marker. Only the earlier-round branch
		// turns the retry marker back on.
		select.SetActive(false);
		retryEnable.SetActive(false);

		LanguageInfo result = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.RoundName, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if(result != null)
		{
			RoundName.text = result.Text;
			RoundName.fontSize = result.FontSize;
		}
		else
			RoundName.text = "no data";

		result = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(info.LocationName, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		if(result != null)
		{
			Location.text = result.Text;
			Location.fontSize = result.FontSize;
		}
		else
			Location.text = "no data";

		// The current round is the only state that shows the Active visual. RoundType 0 uses the
		// normal icon and any other type uses the boss icon.
		if(info.RoundNo == Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo())
		{
			Active.SetActive(true);
			Disable.SetActive(false);
			IconCleared.SetActive(false);
			if(info.RoundType == 0)
			{
				IconBoss.SetActive(false);
				IconNormal.SetActive(true);
			}
			else
			{
				IconBoss.SetActive(true);
				IconNormal.SetActive(false);
			}
		}
		else if(info.RoundNo < Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo())
		{
			Active.SetActive(false);
			Disable.SetActive(true);
			IconCleared.SetActive(true);
			IconBoss.SetActive(false);
			IconNormal.SetActive(false);
			if(info.RoundType == 0)
			{
				retryEnable.SetActive(false);
			}
			else
			{
				retryEnable.SetActive(true);
				IconCleared.SetActive(false);
			}
		}
		else
		{
			// Later rounds look disabled but still show their normal or boss icon.
			Active.SetActive(false);
			Disable.SetActive(true);
			IconCleared.SetActive(false);
			if(info.RoundType == 0)
			{
				IconBoss.SetActive(false);
				IconNormal.SetActive(true);
			}
			else
			{
				IconBoss.SetActive(true);
				IconNormal.SetActive(false);
			}
		}
	}

	public int GetRoundNo()
	{
		return info.RoundNo;
	}

	public void SetSelect(bool enable)
	{
		select.SetActive(enable);
	}

	/// <summary>
	/// Returns 1 only for a selected current round. A selected retryable earlier round still
	/// returns 0.
	/// </summary>
	public int IsGameStart()
	{
		if(select.activeSelf && (Active.activeSelf))
			return 1;
		return 0;
	}

	public void OnStartGame()
	{
		if(select.activeSelf)
		{
			// Both the current round and a retryable earlier round may start. The round number is
			// stored on GameManager before the lobby moves to character selection.
			if(Active.activeSelf || retryEnable.activeSelf)
			{
				MonoBehaviourSingleton<GameManager>.instance.LastPlayWorldRound = info.RoundNo;
				MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage(UIMain.UIPage.page_WorldTourCharacterSelect);
			}
		}
	}
}
