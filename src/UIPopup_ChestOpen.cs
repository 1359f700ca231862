/*
 * Plays the chest-opening sequence: it shows the opened chest, fills a roulette with the possible
 * rewards, picks an animation for the won reward, and fills the matching character, weapon or
 * skill panel. OpenChest runs first and sets the shared state: animType, itemTweenTarget, the
 * current amounts, their upgrade caps and getAmount. OnStartAttach then credits gold or gems to
 * the currency display, or flies the result item to its target. When that tween ends, AttachFinish
 * adds the gained count to the panel. OnFinish undoes the background borrowing, returns the pooled
 * ninja, destroys the chest object and calls the callback given to OpenChest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_ChestOpen : UIPopup
{
	[SerializeField]
	private GameObject roullet;

	[SerializeField]
	private GameObject goods;

	[SerializeField]
	private GameObject resultItem;

	[SerializeField]
	private GameObject spinnerItems;

	[SerializeField]
	private GameObject character;

	[SerializeField]
	private Text characterName;

	[SerializeField]
	private Text characterHP;

	[SerializeField]
	private GameObject characterLv;

	[SerializeField]
	private Text characterUpgradeAmount;

	[SerializeField]
	private Image characterUpgradeGuage;

	[SerializeField]
	private Text weaponName;

	[SerializeField]
	private Image weaponIcon;

	[SerializeField]
	private GameObject weaponLv;

	[SerializeField]
	private Text weaponUpgradeAmount;

	[SerializeField]
	private Image weaponUpgradeGuage;

	[SerializeField]
	private GameObject skillPart;

	[SerializeField]
	private Text skillName;

	[SerializeField]
	private Image skillIcon;

	[SerializeField]
	private GameObject skillLv;

	[SerializeField]
	private Text skillUpgradeAmount;

	[SerializeField]
	private Image skillUpgradeGuage;

	[SerializeField]
	private Text newCharacterName;

	[SerializeField]
	private GameObject newCharacterBase;

	[SerializeField]
	private Text newSkillName;

	[SerializeField]
	private Text newSkillDesc;

	[SerializeField]
	private Text onlySkillName;

	[SerializeField]
	private Image onlySkillIcon;

	[SerializeField]
	private GameObject onlySkillLv;

	[SerializeField]
	private Text onlySkillUpgradeAmount;

	[SerializeField]
	private Image onlySkillUpgradeGuage;

	/// <summary>
	/// Holds the first child of each spinner slot, in slot order. Index 20 is reserved for the won
	/// reward.
	/// </summary>
	private List<GameObject> spinnerList = new List<GameObject>();

	/// <summary>
	/// Star objects for the level rows, one per child of the matching Lv container. The level loops
	/// below index the first five, so each container needs at least five children.
	/// </summary>
	private List<GameObject> characterLvStarList = new List<GameObject>();

	private List<GameObject> weaponLvStarList = new List<GameObject>();

	private List<GameObject> skillLvStarList = new List<GameObject>();

	private List<GameObject> onlySkillLvStarList = new List<GameObject>();

	/// <summary>
	/// Object the result item flies to in OnStartAttach. It stays null for gem, gold, new_character
	/// and newskill, so no tween starts for those.
	/// </summary>
	private GameObject itemTweenTarget;

	private AnimType animType;

	private int characterAmount;

	/// <summary>
	/// Upgrade cap kept as text, either a number or the literal "MAX". AttachFinish compares it
	/// with "MAX" and otherwise parses it back to rebuild the gauge.
	/// </summary>
	private string characterAmountMax;

	private int weaponAmount;

	private string weaponAmountMax;

	/// <summary>
	/// Shared by the skill and onlyskill panels. Only one of them is active in a given opening.
	/// </summary>
	private int skillAmount;

	private string skillAmountMax;

	/// <summary>
	/// Gold or gem count shown by the currency display in OnStartAttach.
	/// </summary>
	private int getAmount;

	/// <summary>
	/// Ninja taken from the NinjaList pool. OnFinish gives it back through ReturnNinja.
	/// </summary>
	private GameObject createNinja;

	private GameObject chestGoods;

	private Action closePopup;

	/// <summary>
	/// Caches the spinner slots and star objects once, so OpenChest can index them by position.
	/// </summary>
	private void Awake()
	{
		for (int i = 0; i < spinnerItems.transform.childCount; i++)
		{
			spinnerList.Add(spinnerItems.transform.GetChild(i).GetChild(0).gameObject);
		}
		for (int j = 0; j < characterLv.transform.childCount; j++)
		{
			characterLvStarList.Add(characterLv.transform.GetChild(j).gameObject);
		}
		for (int k = 0; k < weaponLv.transform.childCount; k++)
		{
			weaponLvStarList.Add(weaponLv.transform.GetChild(k).gameObject);
		}
		for (int l = 0; l < skillLv.transform.childCount; l++)
		{
			skillLvStarList.Add(skillLv.transform.GetChild(l).gameObject);
		}
		for (int m = 0; m < onlySkillLv.transform.childCount; m++)
		{
			onlySkillLvStarList.Add(onlySkillLv.transform.GetChild(m).gameObject);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Sets up the whole reveal from one chest result. ItemInfo.chestList[findIndex] is the winner.
	/// That entry is removed from ItemInfo.chestList, so the caller's list loses it. finish is
	/// stored and only invoked from OnFinish.
	/// </summary>
	public void OpenChest(FindChestResult ItemInfo, Action finish)
	{
		closePopup = finish;
		// The background transition is a single object owned by UIManager. It is borrowed here and
		// handed back in OnFinish.
		GameObject bgTransition = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
		bgTransition.transform.SetParent(gameObject.transform);
		bgTransition.SetActive(true);
		// Moving it to sibling index 0 makes it draw first, so it sits behind the rest of the
		// popup content.
		bgTransition.transform.SetSiblingIndex(0);
		bgTransition.GetComponent<Animation>().Play("UI_BG_Transition_Open_01");
		// Removes the chest left over from an earlier opening before a new one is created.
		if (goods.transform.childCount > 0)
		{
			UnityEngine.Object.Destroy(goods.transform.GetChild(0).gameObject);
		}
		// The chest prefab is loaded by the goods name from the Prefab\UI\Goods\ resources folder.
		chestGoods = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab\\UI\\Goods\\" + ItemInfo.goods.name));
		chestGoods.SetActive(true);
		chestGoods.transform.SetParent(goods.transform);
		chestGoods.transform.localPosition = Vector3.zero;
		chestGoods.transform.localScale = Vector3.one;
		chestGoods.GetComponent<Animation>().Play("UI_Goods_Chest_Free_Open_01");
		FindChestInfo findChestInfo = ItemInfo.chestList[ItemInfo.findIndex];
		int chestListIndex = 0;
		// Gold and gem entries use the currency setup. Every other item type uses the
		// character-style setup.
		if (findChestInfo.ItemType == GameObjectType.gem || findChestInfo.ItemType == GameObjectType.gold)
		{
			spinnerList[20].GetComponent<UIRoulettItem>().SetInfoGoldGem(findChestInfo.Item, findChestInfo.Amount, findChestInfo.goods);
			Debug.Log(" Result " + findChestInfo.ItemType + " " + findChestInfo.Item + " " + findChestInfo.Amount);
		}
		else
		{
			spinnerList[20].GetComponent<UIRoulettItem>().SetInfoCharacter(findChestInfo.ItemType, findChestInfo.Item, findChestInfo.Amount);
			Debug.Log(" Result " + findChestInfo.ItemType + " " + findChestInfo.Item + " " + findChestInfo.Amount);
		}
		// Removing the winner keeps it out of the filler slots below.
		ItemInfo.chestList.RemoveAt(ItemInfo.findIndex);
		// Fills every slot except 20 from the remaining entries, cycling through them. For
		// example, with three remaining entries, the slots take entries 0,1,2,0,1,2 and so on.
		// Slot 20 is skipped without moving the index, so the cycle continues unbroken across it.
		for (int i = 0; i < spinnerList.Count; i++)
		{
			FindChestInfo spinnerItemInfo = ItemInfo.chestList[chestListIndex];
			if (i != 20)
			{
				if (spinnerItemInfo.ItemType == GameObjectType.gem || spinnerItemInfo.ItemType == GameObjectType.gold)
				{
					spinnerList[i].GetComponent<UIRoulettItem>().SetInfoGoldGem(spinnerItemInfo.Item, spinnerItemInfo.Amount, spinnerItemInfo.goods);
				}
				else
				{
					spinnerList[i].GetComponent<UIRoulettItem>().SetInfoCharacter(spinnerItemInfo.ItemType, spinnerItemInfo.Item, spinnerItemInfo.Amount);
				}
				chestListIndex++;
				if (chestListIndex >= ItemInfo.chestList.Count)
				{
					chestListIndex = 0;
				}
			}
		}
		itemTweenTarget = null;
		// characterNo names the character whose panel is shown. For a weapon it is the weapon's
		// owner from the table. For an attached skill it is the character the skill is attached
		// to.
		int characterNo = 0;
		// character is the default, so an item type not handled below plays the character
		// animation.
		animType = AnimType.character;
		if (findChestInfo.ItemType == GameObjectType.character)
		{
			animType = AnimType.character;
			resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(findChestInfo.ItemType, findChestInfo.Item, findChestInfo.Amount);
			characterNo = findChestInfo.Item;
			itemTweenTarget = character;
		}
		else if (findChestInfo.ItemType == GameObjectType.new_character)
		{
			animType = AnimType.new_character;
			resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(findChestInfo.ItemType, findChestInfo.Item, findChestInfo.Amount);
			characterNo = findChestInfo.Item;
			itemTweenTarget = character;
		}
		else if (findChestInfo.ItemType == GameObjectType.weapon)
		{
			animType = AnimType.weapon;
			resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(findChestInfo.ItemType, findChestInfo.Item, findChestInfo.Amount);
			characterNo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterNoByWeapon(findChestInfo.Item);
			itemTweenTarget = weaponIcon.gameObject;
		}
		else if (findChestInfo.ItemType == GameObjectType.skill)
		{
			resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(findChestInfo.ItemType, findChestInfo.Item, findChestInfo.Amount);
			// A newly acquired skill gets the newskill intro and no tween target.
			if (findChestInfo.isNewAccuire)
			{
				animType = AnimType.newskill;
			}
			else
			{
				characterNo = Immortal<UserDataManager>.instance.GetSkillAttachCharacter(findChestInfo.Item);
				// A result of -1 means the skill is not attached to any character, so the
				// standalone skill panel is used instead.
				if (characterNo > -1)
				{
					animType = AnimType.skill;
					itemTweenTarget = skillIcon.gameObject;
				}
				else
				{
					animType = AnimType.onlyskill;
					itemTweenTarget = onlySkillIcon.gameObject;
				}
			}
		}
		else if (findChestInfo.ItemType == GameObjectType.gem)
		{
			animType = AnimType.gem;
			resultItem.GetComponent<UIRoulettItem>().SetInfoGoldGem(findChestInfo.Item, findChestInfo.Amount, findChestInfo.goods);
		}
		else if (findChestInfo.ItemType == GameObjectType.gold)
		{
			animType = AnimType.gold;
			resultItem.GetComponent<UIRoulettItem>().SetInfoGoldGem(findChestInfo.Item, findChestInfo.Amount, findChestInfo.goods);
		}
		Debug.Log("Anim Type " + animType);
		// These three share one panel showing the character, its weapon and its first skill. The
		// bar for the won category starts from the result's currentAmount, and the other bars use
		// saved user data.
		if (animType == AnimType.character || animType == AnimType.weapon || animType == AnimType.skill)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_Ninja_01");
			UserCharacterInfo characterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);
			// When there is no user record for the character, the panel texts keep their previous
			// values, but the ninja is still created below.
			if (characterInfo != null)
			{
				TableCharacterInfo tableCharacterInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[characterNo];
				List<TableWeaponInfo> weaponList = MonoBehaviourSingleton<TableManager>.instance.WeaponList[tableCharacterInfo.WeaponNo];
				List<TableCharacterUpgradeInfo> characterUpgradeList = MonoBehaviourSingleton<TableManager>.instance.CharacterUpgradeList[characterNo];
				int lv = characterInfo.lv;
				LanguageInfo characterNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(characterNo);
				if (characterNameInfo != null)
				{
					characterName.text = characterNameInfo.Text;
					characterName.fontSize = characterNameInfo.FontSize;
				}
				else
				{
					characterName.text = "no data";
				}
				characterHP.text = "HP : " + MonoBehaviourSingleton<NinjaList>.instance.GetNinjaHP(characterNo, lv).ToString();
				// Shows lv - 1 stars. For example, level 1 shows none and level 3 lights stars 0
				// and 1.
				for (int i = 0; i < 5; i++)
				{
					if (i < lv - 1)
					{
						characterLvStarList[i].SetActive(true);
					}
					else
					{
						characterLvStarList[i].SetActive(false);
					}
				}
				if (animType == AnimType.character)
				{
					characterAmount = findChestInfo.currentAmount;
				}
				else
				{
					characterAmount = characterInfo.amount;
				}
				// Once the level reaches the length of the upgrade table, no next row exists and
				// the bar shows MAX.
				if (lv >= characterUpgradeList.Count)
				{
					characterUpgradeAmount.text = characterAmount + "/MAX";
					characterUpgradeGuage.fillAmount = 1f;
					characterAmountMax = "MAX";
				}
				else
				{
					// Row [lv] holds the cost of the next upgrade. For example, an amount of 4
					// against an UpgradeAmount of 10 shows "4/10" with fillAmount 0.4.
					int upgradeAmount = characterUpgradeList[lv].UpgradeAmount;
					characterUpgradeAmount.text = characterAmount + "/" + upgradeAmount;
					characterUpgradeGuage.fillAmount = (float)characterAmount / (float)upgradeAmount;
					characterAmountMax = upgradeAmount.ToString();
				}
				int weaponLevel = characterInfo.weaponLv;
				LanguageInfo weaponNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetWeaponName(tableCharacterInfo.WeaponNo);
				if (weaponNameInfo != null)
				{
					weaponName.text = weaponNameInfo.Text;
					weaponName.fontSize = weaponNameInfo.FontSize;
				}
				else
				{
					weaponName.text = "no data";
				}
				weaponIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetWeaponUI(tableCharacterInfo.WeaponNo));
				for (int j = 0; j < 5; j++)
				{
					if (j < weaponLevel - 1)
					{
						weaponLvStarList[j].SetActive(true);
					}
					else
					{
						weaponLvStarList[j].SetActive(false);
					}
				}
				if (animType == AnimType.weapon)
				{
					weaponAmount = findChestInfo.currentAmount;
				}
				else
				{
					weaponAmount = characterInfo.weaponAmount;
				}
				if (weaponLevel >= weaponList.Count)
				{
					weaponUpgradeAmount.text = weaponAmount + "/MAX";
					weaponUpgradeGuage.fillAmount = 1f;
					weaponAmountMax = "MAX";
				}
				else
				{
					int upgradeAmount = weaponList[weaponLevel].UpgradeAmount;
					weaponUpgradeAmount.text = weaponAmount + "/" + upgradeAmount;
					weaponUpgradeGuage.fillAmount = (float)weaponAmount / (float)upgradeAmount;
					weaponAmountMax = upgradeAmount.ToString();
				}
				// The skill row only appears when skill01 is positive. With no user record for
				// that skill, the row is shown with its earlier contents.
				if (characterInfo.skill01 > 0)
				{
					skillPart.SetActive(true);
					UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(characterInfo.skill01);
					if (skillInfo != null)
					{
						int skillLevel = skillInfo.lv;
						List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[characterInfo.skill01];
						LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(characterInfo.skill01);
						if (skillNameInfo != null)
						{
							skillName.text = skillNameInfo.Text;
							skillName.fontSize = skillNameInfo.FontSize;
						}
						else
						{
							skillName.text = "no data";
						}
						skillIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(characterInfo.skill01));
						for (int k = 0; k < 5; k++)
						{
							if (k < skillLevel - 1)
							{
								skillLvStarList[k].SetActive(true);
							}
							else
							{
								skillLvStarList[k].SetActive(false);
							}
						}
						if (animType == AnimType.skill)
						{
							skillAmount = findChestInfo.currentAmount;
						}
						else
						{
							skillAmount = skillInfo.amount;
						}
						if (skillLevel >= skillList.Count)
						{
							skillUpgradeAmount.text = skillAmount + "/MAX";
							skillUpgradeGuage.fillAmount = 1f;
							skillAmountMax = "MAX";
						}
						else
						{
							int upgradeAmount = skillList[skillLevel].UpgradeAmount;
							skillUpgradeAmount.text = skillAmount + "/" + upgradeAmount;
							skillUpgradeGuage.fillAmount = (float)skillAmount / (float)upgradeAmount;
							skillAmountMax = upgradeAmount.ToString();
						}
					}
				}
				else
				{
					skillPart.SetActive(false);
				}
			}
			// The pooled ninja is placed under the character root and scaled up to fit the UI. Its
			// Animation component is disabled so it stays still.
			createNinja = MonoBehaviourSingleton<NinjaList>.instance.GetNinja(characterNo);
			createNinja.transform.SetParent(character.transform);
			createNinja.transform.localPosition = Vector3.zero;
			createNinja.transform.localScale = new Vector3(150f, 150f, 1f);
			createNinja.GetComponent<Animation>().enabled = false;
			SpriteRenderer[] renderers = createNinja.GetComponentsInChildren<SpriteRenderer>();
			// Moves each sprite to the UI layer and the ui sorting layer, and raises its order by
			// 10 so it renders among the popup elements.
			foreach (SpriteRenderer spriteRenderer in renderers)
			{
				spriteRenderer.sortingOrder += 10;
				spriteRenderer.gameObject.layer = LayerMask.NameToLayer("UI");
				spriteRenderer.sortingLayerID = SortingLayer.NameToID("ui");
			}
		}
		else if (animType == AnimType.new_character)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_NewCharacter_01");
			LanguageInfo characterNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(findChestInfo.Item);
			if (characterNameInfo != null)
			{
				newCharacterName.text = characterNameInfo.Text;
				newCharacterName.fontSize = characterNameInfo.FontSize;
			}
			else
			{
				newCharacterName.text = "no data";
			}
		}
		else if (animType == AnimType.newskill)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_NewSkill_01");
			List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[findChestInfo.Item];
			LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(findChestInfo.Item);
			if (skillNameInfo != null)
			{
				newSkillName.text = skillNameInfo.Text;
				newSkillName.fontSize = skillNameInfo.FontSize;
			}
			else
			{
				newSkillName.text = "no data";
			}
			// The description comes from the first skill row's Desc key, looked up in the current
			// game language.
			LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(skillList[0].Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
			if (desc != null)
			{
				newSkillDesc.text = desc.Text;
				newSkillDesc.fontSize = desc.FontSize;
			}
			else
			{
				newSkillDesc.text = "no data";
			}
		}
		else if (animType == AnimType.onlyskill)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_OnlySkill_01");
			UserSkillInfo skillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(findChestInfo.Item);
			if (skillInfo != null)
			{
				int skillLevel = skillInfo.lv;
				List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[findChestInfo.Item];
				LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(findChestInfo.Item);
				if (skillNameInfo != null)
				{
					onlySkillName.text = skillNameInfo.Text;
					onlySkillName.fontSize = skillNameInfo.FontSize;
				}
				else
				{
					onlySkillName.text = "no data";
				}
				onlySkillIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(findChestInfo.Item));
				for (int m = 0; m < 5; m++)
				{
					if (m < skillLevel - 1)
					{
						onlySkillLvStarList[m].SetActive(true);
					}
					else
					{
						onlySkillLvStarList[m].SetActive(false);
					}
				}
				// For a standalone skill the count always comes from the result, never from the
				// saved skill amount.
				skillAmount = findChestInfo.currentAmount;
				if (skillLevel >= skillList.Count)
				{
					onlySkillUpgradeAmount.text = skillAmount + "/MAX";
					onlySkillUpgradeGuage.fillAmount = 1f;
					skillAmountMax = "MAX";
				}
				else
				{
					int upgradeAmount = skillList[skillLevel].UpgradeAmount;
					onlySkillUpgradeAmount.text = skillAmount + "/" + upgradeAmount;
					onlySkillUpgradeGuage.fillAmount = (float)skillAmount / (float)upgradeAmount;
					skillAmountMax = upgradeAmount.ToString();
				}
			}
		}
		else if (animType == AnimType.gem)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_Gem_01");
			// Only stored here. The currency display is updated later in OnStartAttach.
			getAmount = findChestInfo.getAmount;
		}
		else if (animType == AnimType.gold)
		{
			roullet.GetComponent<Animation>().Play("UI_Chest_Roulette_Gold_01");
			getAmount = findChestInfo.getAmount;
		}
		GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Gold and gem results go straight to the currency display. Other results start the result
	/// item's tween to itemTweenTarget, which reports the gained count to AttachFinish.
	/// new_character and newskill have no target, so nothing happens for them.
	/// </summary>
	public void OnStartAttach()
	{
		if (animType == AnimType.gem)
		{
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGem(getAmount);
		}
		else if (animType == AnimType.gold)
		{
			MonoBehaviourSingleton<UIManager>.instance.GetGoldGem.RefreshGold(getAmount);
		}
		else if (itemTweenTarget != null)
		{
			resultItem.GetComponent<UIRoulettItem>().StartAttach(itemTweenTarget, AttachFinish);
		}
	}

	/// <summary>
	/// The background is reparented to UIManager and put back at sibling index 0, matching how
	/// OpenChest borrowed it. OnClosePopup runs before the finish callback.
	/// </summary>
	public void OnFinish()
	{
		GameObject bgTransition = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
		bgTransition.transform.SetParent(MonoBehaviourSingleton<UIManager>.instance.transform);
		bgTransition.SetActive(false);
		bgTransition.transform.SetSiblingIndex(0);
		if (createNinja != null)
		{
			MonoBehaviourSingleton<NinjaList>.instance.ReturnNinja(createNinja);
		}
		if (chestGoods != null)
		{
			UnityEngine.Object.Destroy(chestGoods);
		}
		OnClosePopup();
		if (closePopup != null)
		{
			closePopup();
		}
	}

	/// <summary>
	/// Adds count to the amount of the active panel and redraws its text and gauge against the
	/// stored cap. For example, 3 with a cap of "10" plus a count of 2 shows "5/10" and fills 0.5.
	/// A "MAX" cap keeps the gauge full. The remaining animation types are ignored.
	/// </summary>
	private void AttachFinish(int count)
	{
		if (animType == AnimType.character)
		{
			characterAmount += count;
			characterUpgradeAmount.text = characterAmount + "/" + characterAmountMax;
			if (characterAmountMax == "MAX")
			{
				characterUpgradeGuage.fillAmount = 1f;
			}
			else
			{
				characterUpgradeGuage.fillAmount = (float)characterAmount / float.Parse(characterAmountMax);
			}
		}
		else if (animType == AnimType.weapon)
		{
			weaponAmount += count;
			weaponUpgradeAmount.text = weaponAmount + "/" + weaponAmountMax;
			if (weaponAmountMax == "MAX")
			{
				weaponUpgradeGuage.fillAmount = 1f;
			}
			else
			{
				weaponUpgradeGuage.fillAmount = (float)weaponAmount / float.Parse(weaponAmountMax);
			}
		}
		else if (animType == AnimType.skill)
		{
			skillAmount += count;
			skillUpgradeAmount.text = skillAmount + "/" + skillAmountMax;
			if (skillAmountMax == "MAX")
			{
				skillUpgradeGuage.fillAmount = 1f;
			}
			else
			{
				skillUpgradeGuage.fillAmount = (float)skillAmount / float.Parse(skillAmountMax);
			}
		}
		else if (animType == AnimType.onlyskill)
		{
			skillAmount += count;
			onlySkillUpgradeAmount.text = skillAmount + "/" + skillAmountMax;
			if (skillAmountMax == "MAX")
			{
				onlySkillUpgradeGuage.fillAmount = 1f;
			}
			else
			{
				onlySkillUpgradeGuage.fillAmount = (float)skillAmount / float.Parse(skillAmountMax);
			}
		}
	}

	/// <summary>
	/// Selects the roulette animation and the panel used for a result. OpenChest maps item types to
	/// these values.
	/// </summary>
	private enum AnimType
	{
		character = 0,
		weapon = 1,
		skill = 2,
		newskill = 3,
		onlyskill = 4,
		gem = 5,
		gold = 6,
		new_character = 7
	}
}
