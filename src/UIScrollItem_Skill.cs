/*
 * Shows one owned skill in the skill list: its icon, the character it is equipped to, upgrade
 * progress or price, and level stars. RefreshItem reads the user's skill data and the per-level
 * skill table and caches whether an upgrade is possible and what it costs. OnUpgrade acts on those
 * cached values, so it depends on RefreshItem having run for the current level. Equip and
 * EquipCancel change the attachment both in user data and on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIScrollItem_Skill : MonoBehaviour {

	[SerializeField]
	private GameObject select;
	[SerializeField]
	private Image skill;
	[SerializeField]
	private GameObject character;
	[SerializeField]
	private Image character_Icon;

	[SerializeField]
	private GameObject UpgradeAvailable;
	[SerializeField]
	private Text UpgradePrice;
	[SerializeField]
	private GameObject UnAvailable;

	[SerializeField]
	private Image CurrentFillAmount;
	[SerializeField]
	private Text CurrentCount;
	[SerializeField]
	private GameObject StarTurnOnAvailable;

	private TableSkillInfo info;
	/// <summary>
	/// Index of the character this skill is equipped to. Values of 0 or less are treated as not
	/// equipped.
	/// </summary>
	private int attachCharacter;

	/// <summary>
	/// Star objects collected in Awake from the children of StarTurnOnAvailable, in hierarchy
	/// order.
	/// </summary>
	private List<GameObject> StarTurnOnAvailableList = new List<GameObject>();

	/// <summary>
	/// Cached by RefreshItem for the next level. upgradeNeedAmount is the count required,
	/// upgradeResAmount the gold price, and upgradeEnable whether the count is met.
	/// </summary>
	private int upgradeNeedAmount;
	private int upgradeResAmount;
	private bool upgradeEnable;

	void Awake()
	{
		for(int i=0;i<StarTurnOnAvailable.transform.childCount;i++)
		{
			StarTurnOnAvailableList.Add(StarTurnOnAvailable.transform.GetChild(i).gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public int GetSkillIndex()
	{
		return info.SkillNo;
	}

	public int GetAttachCharacterIndex()
	{
		return attachCharacter;
	}

	public void InitItem(TableSkillInfo info)
	{
		this.info = info;
		skill.sprite = Resources.Load<Sprite>(info.UI);
	}

	public void RefreshItem()
	{
		int currentSkillLevel = 0;
		int currentSkillAmount = 0;

		// A null result means the user does not own this skill. The whole row is then hidden,
		// which lets the list view filter by activeSelf.
		UserSkillInfo userInfo = Immortal<UserDataManager>.instance.GetSkillInfo(info.SkillNo);
		if(userInfo != null)
		{
			gameObject.SetActive(true);
			currentSkillLevel = userInfo.lv;
			currentSkillAmount = userInfo.amount;

			attachCharacter = Immortal<UserDataManager>.instance.GetSkillAttachCharacter(info.SkillNo);
			if(attachCharacter > 0)
			{
				character.SetActive(true);
				character_Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetCharacterUI(attachCharacter));
			}
			else
				character.SetActive(false);

			// The per-skill list is indexed by level, so at level L the row at index L describes
			// the upgrade to the next level.
			List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[info.SkillNo];
			upgradeEnable = false;
			// At max level, when level+1 exceeds the row count, the bar is full and the count
			// reads "amount/MAX". For example, with 3 rows, level 3 gives 4 > 3.
			if(currentSkillLevel+1 > skillList.Count)
			{
				UpgradeAvailable.SetActive(false);
				UnAvailable.SetActive(true);

				CurrentFillAmount.fillAmount = 1.0f;
				CurrentCount.text = currentSkillAmount.ToString() + "/MAX"; 
			}
			else
			{
				TableSkillInfo upgradeInfo = skillList[currentSkillLevel];
				upgradeNeedAmount = upgradeInfo.UpgradeAmount;
				upgradeResAmount = upgradeInfo.Price;

				if(currentSkillAmount < upgradeInfo.UpgradeAmount)
				{
					UpgradeAvailable.SetActive(false);
					UnAvailable.SetActive(true);

					// Progress is the fraction of the required count. Owning 5 of a needed 10
					// fills the bar to 0.5.
					CurrentFillAmount.fillAmount = (float)currentSkillAmount/(float)upgradeInfo.UpgradeAmount;
					CurrentCount.text = currentSkillAmount.ToString() + "/" + upgradeInfo.UpgradeAmount.ToString(); 
				}
				else
				{
					UpgradeAvailable.SetActive(true);
					UnAvailable.SetActive(false);
					UpgradePrice.text = upgradeInfo.Price.ToString();
					upgradeEnable = true;
				}
			}

			for(int i=0;i<StarTurnOnAvailableList.Count;i++)
			{
				// Lights one star fewer than the level. Level 3 lights stars 0 and 1, and level 1
				// lights none.
				if(i < currentSkillLevel-1)
					StarTurnOnAvailableList[i].SetActive(true);
				else
					StarTurnOnAvailableList[i].SetActive(false);
			}
		}
		else
			gameObject.SetActive(false);
	}

	public void SetSelect(bool enable)
	{
		select.SetActive(enable);
		// Selecting multiplies the current scale by 1.2 rather than setting it, so two selects in
		// a row give 1.44. Deselecting always resets the scale to one.
		if(enable)
			gameObject.transform.localScale *= 1.2f;
		else
			gameObject.transform.localScale = Vector3.one;
	}

	public void SetEmpty()
	{
		select.SetActive(false);
		character.gameObject.SetActive(false);

		character.SetActive(false);
	}

	public void EquipCancel()
	{
		Immortal<UserDataManager>.instance.DetachSkill(info.SkillNo);
		character.SetActive(false);
		attachCharacter = 0;
	}

	/// <summary>
	/// Does nothing if this character already holds the skill. Otherwise the skill is detached from
	/// its previous character before it is attached to the new one.
	/// </summary>
	public void Equip(int characterIndex)
	{
		if(attachCharacter != characterIndex)
		{
			Immortal<UserDataManager>.instance.DetachSkill(info.SkillNo);
			attachCharacter = characterIndex;
			Immortal<UserDataManager>.instance.AttachSkill(characterIndex, info.SkillNo);
			character.SetActive(true);
			character_Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetCharacterUI(characterIndex));
		}
	}

	public void OnUpgrade()
	{
		// Uses the values cached by the last RefreshItem, not fresh data.
		if(upgradeEnable)
		{
			if(Immortal<UserDataManager>.instance.GetGold() < upgradeResAmount)
			{
				// Opens a notice popup and stops when gold is below the cached price.
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Notice(UIPopupOKStype.OKOnly, 430);
				return;
			}
			// Gold is spent only when UpgradeSkillLv reports success. The HUD then gets a negative
			// delta, and RefreshItem recomputes the row for the new level before the result popup
			// and the mission and achievement counters are updated.
			if(Immortal<UserDataManager>.instance.UpgradeSkillLv(info.SkillNo, upgradeNeedAmount))
			{
				Immortal<UserDataManager>.instance.UseGold(upgradeResAmount);
				MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(-upgradeResAmount);
				RefreshItem();
				MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_Upgrade(3, info.SkillNo);
				Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.upgrade, 1);
				Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.Upgrade, 1);
			}
		}
	}
}
