/*
 * Loads the game's static data tables from CSV resources into in-memory dictionaries and answers
 * lookups against them, including weighted random chest draws. LoadGameTable starts every table
 * loader, gives each the same completion callback, and counts completions down to a single finish
 * call. Each loader reads one table through the CSVReader callback, turns every row into a typed
 * record, and files it in a dictionary. Tables keyed by a unique number keep the first row for
 * each key. Tables keyed by a group number (levels, chest contents, achievements) keep every row,
 * in file order. The getters are meant to be used only after the finish callback has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TableManager : MonoBehaviourSingleton<TableManager>
{
	/// <summary>
	/// One record per character number; later rows with a number already present are ignored.
	/// </summary>
	public Dictionary<int, TableCharacterInfo> CharacterList = new Dictionary<int, TableCharacterInfo>();
	/// <summary>
	/// Upgrade rows grouped by character number, in the order they appear in the table.
	/// </summary>
	public Dictionary<int, List<TableCharacterUpgradeInfo>> CharacterUpgradeList = new Dictionary<int, List<TableCharacterUpgradeInfo>>();
	/// <summary>
	/// Rows grouped by weapon number in file order; the lookups below treat the first row of each
	/// group as the weapon's base entry for name and UI.
	/// </summary>
	public Dictionary<int, List<TableWeaponInfo>> WeaponList = new Dictionary<int, List<TableWeaponInfo>>();
	public Dictionary<int, List<TableSkillInfo>> SkillList = new Dictionary<int, List<TableSkillInfo>>();
	public Dictionary<int, TableShopInfo> ShopProductList = new Dictionary<int, TableShopInfo>();
	public Dictionary<int, TableChestShopInfo> ChestShopProductList = new Dictionary<int, TableChestShopInfo>();
	public Dictionary<int, TableTagMatchRewardInfo> TagMatchRewardList = new Dictionary<int, TableTagMatchRewardInfo>();
	/// <summary>
	/// Each chest number maps to every row describing a possible prize; OpenChest turns these rows
	/// into weighted draw entries.
	/// </summary>
	public Dictionary<int, List<TableChestInfo>> ChestList = new Dictionary<int, List<TableChestInfo>>();
	/// <summary>
	/// Daily missions with Category 0 go here; every other category goes to
	/// DailyCompleteMissionList, which is only read through the getters below.
	/// </summary>
	public Dictionary<int, TableDailyMissionInfo> DailyStepMissionList = new Dictionary<int, TableDailyMissionInfo>();
	private Dictionary<int, TableDailyMissionInfo> DailyCompleteMissionList = new Dictionary<int, TableDailyMissionInfo>();
	public Dictionary<int, TableRotationAdRewardInfo> RotationAdRewardList = new Dictionary<int, TableRotationAdRewardInfo>();
	public Dictionary<int, List<TableCharacterEnemyInfo>> EnemyCharacterInfo = new Dictionary<int, List<TableCharacterEnemyInfo>>();
	public Dictionary<int, List<TableSkillEnemyInfo>> EnemySkillInfo = new Dictionary<int, List<TableSkillEnemyInfo>>();
	/// <summary>
	/// Keyed by the achievement type enum, so all thresholds for one type sit in a single list in
	/// file order.
	/// </summary>
	public Dictionary<AchieveType, List<TableAchievement>> AchievementList = new Dictionary<AchieveType, List<TableAchievement>>();
	public Dictionary<int, List<TableAllocEnemyLv>> AllocEnemyLvList = new Dictionary<int, List<TableAllocEnemyLv>>();
	public Dictionary<int, TableWorldTourInfo> WorldTourList = new Dictionary<int, TableWorldTourInfo>();

	/// <summary>
	/// Set by LoadChestShopProductList to the last chest shop row whose item type is removeAds;
	/// stays null if the table has no such row.
	/// </summary>
	public TableChestShopInfo RemoveAdsProductInfo;

	public Dictionary<int, LanguageData> LanguageList = new Dictionary<int, LanguageData>();

	/// <summary>
	/// Each entry is a loader that takes the completion callback it must call once its table is
	/// filled.
	/// </summary>
	private List<Action<Action>> loadList = new List<Action<Action>>();
	/// <summary>
	/// Number of loaders that have not yet reported completion; LoadFinish runs when it reaches
	/// zero.
	/// </summary>
	private int loadCount;
	private Action LoadFinish;

	/// <summary>
	/// Highest RoundNo seen while loading the world tour table; stays 0 if the table is empty or
	/// has no positive round numbers.
	/// </summary>
	private int maxWorldTourRoundNo;

	// =====================================================================
	public void LoadGameTable(Action finish)
	{
		// Stored in a field so the shared completion lambda can call it when the last loader
		// reports.
		LoadFinish = finish;

		loadList.Add(LoadCharacterListTable);
		loadList.Add(LoadCharacterUpgradeListTable);
		loadList.Add(LoadWeaponListTable);
		loadList.Add(LoadSkillListTable);
		loadList.Add(LoadShopProductList);
		loadList.Add(LoadChestShopProductList);
		loadList.Add(LoadTagMatchRewardList);
		loadList.Add(LoadChestList);
		loadList.Add(LoadDailyMissionList);
		loadList.Add(LoadRotationAdRewardList);
		loadList.Add(LoadEnemyCharacterInfo);
		loadList.Add(LoadEnemySkillInfo);
		loadList.Add(LoadAchievementList);

		loadList.Add(LoadLanguageTable);

		loadList.Add(LoadAllocEnemyLvTable);
		loadList.Add(LoadWorldTourTable);

		// The counter is set before any loader runs, so a loader that calls its callback straight
		// away cannot bring the count to zero early. With 16 loaders, LoadFinish fires only on the
		// sixteenth completion, whatever order they finish in.
		loadCount = loadList.Count;
		for (int i = 0; i < loadList.Count; ++i)
		{
			// Every loader gets the same lambda. Any loader that never calls its callback, for
			// example because int.Parse throws on a bad cell inside the read callback, leaves the
			// count above zero, and LoadFinish is then never called.
			loadList[i](() =>
			{
				if (--loadCount == 0)
				{
					LoadFinish();
				}
			});
		}
	}

	// ==========================================================================================
	private void LoadCharacterListTable(Action finish)
	{
		// A null data argument is treated as an empty table: nothing is added, but finish is still
		// called so the overall load can complete.
		Immortal<CSVReader>.instance.ReadNew("Table/Table_CharacterCommon", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableCharacterInfo tableInfo = new TableCharacterInfo();

					tableInfo.No = int.Parse(data[i]["No"].ToString());
					// Name is a numeric ID into the language table, resolved later by
					// GetCharacterName through GetLanguageWord.
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.WeaponNo = int.Parse(data[i]["WeaponNo"].ToString());
					tableInfo.UI = data[i]["UI"].ToString();
					tableInfo.Sound = data[i]["Sound"].ToString();
					tableInfo.Desc = data[i]["Desc"].ToString();
					// The cell holds the enum's integer value; it is cast without a range check,
					// so an unknown number becomes an unnamed enum value instead of an error.
					tableInfo.PriceType = (ItemPriceType)int.Parse(data[i]["PriceType"].ToString());
					tableInfo.Price = int.Parse(data[i]["Price"].ToString());

					// Duplicate character numbers keep the first row read.
					if (!CharacterList.ContainsKey(tableInfo.No))
						CharacterList.Add(tableInfo.No, tableInfo);
				}
			}

			finish();
		});
	}

	public TableCharacterInfo GetCharacterInfo(int characterNo)
	{
		if (CharacterList.ContainsKey(characterNo))
			return CharacterList[characterNo];
		return null;
	}

	/// <summary>
	/// Resolves the stored name ID in the language currently chosen by GameManager. The result is
	/// null both for an unknown character and for a name ID missing from the language table.
	/// </summary>
	public LanguageInfo GetCharacterName(int characterNo)
	{
		if (CharacterList.ContainsKey(characterNo))
			return GetLanguageWord(CharacterList[characterNo].Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		return null;
	}

	public string GetCharacterUI(int characterNo)
	{
		if (CharacterList.ContainsKey(characterNo))
			return CharacterList[characterNo].UI;
		// An unknown character gives an empty string, not null, so callers can use the result as a
		// path or name without a null check.
		return "";
	}

	/// <summary>
	/// Reverse lookup by linear scan. If several characters share a weapon, the first one met in
	/// dictionary enumeration is returned; 0 means no character uses that weapon.
	/// </summary>
	public int GetCharacterNoByWeapon(int weaponNo)
	{
		foreach (var charInfo in CharacterList)
		{
			if (charInfo.Value.WeaponNo == weaponNo)
				return charInfo.Key;
		}

		return 0;
	}

	// =====================================================================
	private void LoadCharacterUpgradeListTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_CharacterUpgrade", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableCharacterUpgradeInfo tableInfo = new TableCharacterUpgradeInfo();

					tableInfo.No = int.Parse(data[i]["No"].ToString());
					tableInfo.Lv = int.Parse(data[i]["Lv"].ToString());
					tableInfo.UpgradeAmount = int.Parse(data[i]["UpgradeAmount"].ToString());
					tableInfo.PriceType = (ItemPriceType)int.Parse(data[i]["PriceType"].ToString());
					tableInfo.Price = int.Parse(data[i]["Price"].ToString());
					tableInfo.UpgradeDesc = int.Parse(data[i]["UpgradeDesc"].ToString());

					// Rows for the same character are appended, so list position follows file
					// order and not the Lv column.
					if (CharacterUpgradeList.ContainsKey(tableInfo.No))
						CharacterUpgradeList[tableInfo.No].Add(tableInfo);
					else
					{
						List<TableCharacterUpgradeInfo> newList = new List<TableCharacterUpgradeInfo>();
						newList.Add(tableInfo);
						CharacterUpgradeList.Add(tableInfo.No, newList);
					}
				}
			}

			finish();
		});
	}

	// =====================================================================
	private void LoadWeaponListTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_WeaponList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableWeaponInfo tableInfo = new TableWeaponInfo();

					tableInfo.WeaponNo = int.Parse(data[i]["WeaponNo"].ToString());
					tableInfo.Lv = int.Parse(data[i]["Lv"].ToString());
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.Damage = int.Parse(data[i]["Damage"].ToString());
					tableInfo.UI = data[i]["UI"].ToString();
					tableInfo.UpgradeAmount = int.Parse(data[i]["UpgradeAmount"].ToString());
					tableInfo.PriceType = (ItemPriceType)int.Parse(data[i]["PriceType"].ToString());
					tableInfo.Price = int.Parse(data[i]["Price"].ToString());
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());
					tableInfo.UpgradeDesc = int.Parse(data[i]["UpgradeDesc"].ToString());

					// Rows sharing a WeaponNo are collected into one list; every row for a weapon
					// is kept, one per level as the table lists them.
					if (WeaponList.ContainsKey(tableInfo.WeaponNo))
						WeaponList[tableInfo.WeaponNo].Add(tableInfo);
					else
					{
						List<TableWeaponInfo> newList = new List<TableWeaponInfo>();
						newList.Add(tableInfo);
						WeaponList.Add(tableInfo.WeaponNo, newList);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Returns the first row loaded for the weapon, whatever its Lv value is; level-specific rows
	/// must be read from WeaponList directly.
	/// </summary>
	public TableWeaponInfo GetWeaponInfo(int weaponNo)
	{
		if (WeaponList.ContainsKey(weaponNo))
			return WeaponList[weaponNo][0];
		return null;
	}

	/// <summary>
	/// Uses the first row's Name ID, so the name shown is the one on the first listed level of that
	/// weapon.
	/// </summary>
	public LanguageInfo GetWeaponName(int weaponNo)
	{
		if (WeaponList.ContainsKey(weaponNo))
			return GetLanguageWord(WeaponList[weaponNo][0].Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		return null;
	}

	public string GetWeaponUI(int weaponNo)
	{
		if (WeaponList.ContainsKey(weaponNo))
			return WeaponList[weaponNo][0].UI;
		return "";
	}

	// =====================================================================
	private void LoadSkillListTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_SkillList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableSkillInfo tableInfo = new TableSkillInfo();

					tableInfo.SkillNo = int.Parse(data[i]["SkillNo"].ToString());
					tableInfo.Lv = int.Parse(data[i]["Lv"].ToString());
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.UpgradeAmount = int.Parse(data[i]["UpgradeAmount"].ToString());
					tableInfo.PriceType = (ItemPriceType)int.Parse(data[i]["PriceType"].ToString());
					tableInfo.Price = int.Parse(data[i]["Price"].ToString());
					tableInfo.UI = data[i]["UI"].ToString();
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());
					tableInfo.UpgradeDesc = int.Parse(data[i]["UpgradeDesc"].ToString());

					// Grouped the same way as weapons: one list per SkillNo, in file order.
					if (SkillList.ContainsKey(tableInfo.SkillNo))
						SkillList[tableInfo.SkillNo].Add(tableInfo);
					else
					{
						List<TableSkillInfo> newList = new List<TableSkillInfo>();
						newList.Add(tableInfo);
						SkillList.Add(tableInfo.SkillNo, newList);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Returns the first row of the skill's group, as GetWeaponInfo does for weapons.
	/// </summary>
	public TableSkillInfo GetSkillInfo(int skillNo)
	{
		if (SkillList.ContainsKey(skillNo))
			return SkillList[skillNo][0];
		return null;
	}

	public LanguageInfo GetSkillName(int skillNo)
	{
		if (SkillList.ContainsKey(skillNo))
			return GetLanguageWord(SkillList[skillNo][0].Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
		return null;
	}

	public string GetSkillUI(int skillNo)
	{
		if (SkillList.ContainsKey(skillNo))
			return SkillList[skillNo][0].UI;
		return "";
	}

	// =====================
	// shop
	// =====================

	private void LoadShopProductList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_ShopProductList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableShopInfo tableInfo = new TableShopInfo();

					tableInfo.ProductNo = int.Parse(data[i]["ProductNo"].ToString());
					tableInfo.ProductCategory = int.Parse(data[i]["ProductCategory"].ToString());
					// Store product codes are kept as raw strings, one per platform.
					tableInfo.ProductCodeGoogle = data[i]["ProductCodeGoogle"].ToString();
					tableInfo.ProductCodeApple = data[i]["ProductCodeApple"].ToString();
					tableInfo.Price = int.Parse(data[i]["Price"].ToString());
					tableInfo.ItemType = int.Parse(data[i]["ItemType"].ToString());
					tableInfo.Amount = int.Parse(data[i]["Amount"].ToString());
					tableInfo.BonusAmount = int.Parse(data[i]["BonusAmount"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());

					// Duplicate ProductNo rows keep the first occurrence.
					if (!ShopProductList.ContainsKey(tableInfo.ProductNo))
						ShopProductList.Add(tableInfo.ProductNo, tableInfo);
				}
			}

			finish();
		});
	}

	// =====================================================================
	private void LoadChestShopProductList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_ChestShopProductList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableChestShopInfo tableInfo = new TableChestShopInfo();

					tableInfo.ProductNo = int.Parse(data[i]["ProductNo"].ToString());
					tableInfo.Category = int.Parse(data[i]["Category"].ToString());
					tableInfo.ItemType = (GameObjectType)int.Parse(data[i]["ItemType"].ToString());
					tableInfo.Item = int.Parse(data[i]["Item"].ToString());
					tableInfo.PriceType1 = (ItemPriceType)int.Parse(data[i]["PriceType1"].ToString());
					tableInfo.Price1 = int.Parse(data[i]["Price1"].ToString());
					tableInfo.Amount1 = int.Parse(data[i]["Amount1"].ToString());
					tableInfo.PriceType2 = (ItemPriceType)int.Parse(data[i]["PriceType2"].ToString());
					tableInfo.Price2 = int.Parse(data[i]["Price2"].ToString());
					tableInfo.Amount2 = int.Parse(data[i]["Amount2"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());

					// Duplicate ProductNo rows are not added to the dictionary, but the check
					// below still runs for them.
					if (!ChestShopProductList.ContainsKey(tableInfo.ProductNo))
						ChestShopProductList.Add(tableInfo.ProductNo, tableInfo);

					// Every removeAds row overwrites the previous one, so the last such row in the
					// file wins, even if its ProductNo was a duplicate.
					if (tableInfo.ItemType == GameObjectType.removeAds)
						RemoveAdsProductInfo = tableInfo;
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Finds the chest shop row selling this chest (Category 1 with Item equal to the chest number)
	/// and returns its Goods string. With several matches the first one in dictionary enumeration
	/// wins; no match gives an empty string.
	/// </summary>
	public string ChestGoodsInfo(int chestNo)
	{
		foreach(var item in ChestShopProductList)
		{
			if (item.Value.Category == 1 && item.Value.Item == chestNo)
				return item.Value.Goods;
		}

		return "";
	}

	// =====================================================================
	private void LoadTagMatchRewardList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_TagMatchRewardList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableTagMatchRewardInfo tableInfo = new TableTagMatchRewardInfo();

					tableInfo.TagMatchType = int.Parse(data[i]["TagMatchType"].ToString());
					tableInfo.Name = int.Parse(data[i]["Name"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();
					tableInfo.RewardGold = int.Parse(data[i]["RewardGold"].ToString());
					tableInfo.RewardChestNo = int.Parse(data[i]["RewardChestNo"].ToString());
					tableInfo.RewardChestAmount = int.Parse(data[i]["RewardChestAmount"].ToString());

					// Keyed by TagMatchType; a repeated type keeps its first row.
					if (!TagMatchRewardList.ContainsKey(tableInfo.TagMatchType))
						TagMatchRewardList.Add(tableInfo.TagMatchType, tableInfo);
				}
			}

			finish();
		});
	}

	// =====================================================================
	private void LoadChestList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_ChestList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableChestInfo tableInfo = new TableChestInfo();

					tableInfo.ChestNo = int.Parse(data[i]["ChestNo"].ToString());
					tableInfo.ItemType = (GameObjectType)int.Parse(data[i]["ItemType"].ToString());
					tableInfo.Item = int.Parse(data[i]["Item"].ToString());
					tableInfo.Amount = int.Parse(data[i]["Amount"].ToString());
					tableInfo.Prob = int.Parse(data[i]["Prob"].ToString());
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();

					// Rows with the same ChestNo are all kept; together they form that chest's
					// prize pool.
					if (ChestList.ContainsKey(tableInfo.ChestNo))
						ChestList[tableInfo.ChestNo].Add(tableInfo);
					else
					{
						List<TableChestInfo> newList = new List<TableChestInfo>();
						newList.Add(tableInfo);
						ChestList.Add(tableInfo.ChestNo, newList);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Builds a weighted pool from the chest's rows, draws one winner, then shuffles the pool for
	/// display and reports where the winner ended up. findIndex is -1 when the chest number is
	/// unknown, the pool is empty or the total weight is zero.
	/// </summary>
	public FindChestResult OpenChest(int chestNo)
	{
		FindChestResult result = new FindChestResult();
		if (ChestList.ContainsKey(chestNo))
		{
			List<TableChestInfo> tableChestList = ChestList[chestNo];

			List<FindChestInfo> chestInfoList = new List<FindChestInfo>();

			// Running total of weights; each entry stores the total after its own weight is added,
			// giving cumulative bounds for the draw below.
			int sumProb = 0;
			int index;
			for (int i = 0; i < tableChestList.Count; ++i)
			{
				if (tableChestList[i].ItemType == GameObjectType.character)
				{
					List<int> userCharacterList = Immortal<UserDataManager>.instance.GetUserCharacterListChest();

					// A character row's Prob is split evenly across the user's characters,
					// rounding down. Example: Prob 60 with 3 characters gives 20 each; Prob 50
					// with 3 gives 16 each, so 2 points of weight are lost. With an empty list the
					// loop below adds nothing.
					int newProb = (int)Mathf.Floor((float)tableChestList[i].Prob / (float)userCharacterList.Count);
					for (int j = 0; j < userCharacterList.Count; ++j)
					{
						sumProb += newProb;

						FindChestInfo chestInfo = new FindChestInfo();

						chestInfo.ItemType = tableChestList[i].ItemType;
						// The prize item is the user's character number, not the row's Item
						// column.
						chestInfo.Item = userCharacterList[j];
						chestInfo.Amount = tableChestList[i].Amount;
						chestInfo.probSum = sumProb;
						chestInfo.goods = tableChestList[i].Goods;

						chestInfoList.Add(chestInfo);
					}

					// The list returned by UserDataManager is emptied once its entries have been
					// turned into chest entries.
					userCharacterList.Clear();
				}
				else if (tableChestList[i].ItemType == GameObjectType.weapon)
				{
					List<int> userWeaponList = Immortal<UserDataManager>.instance.GetUserWeaponListChest();

					// Same even split as for characters, over the list returned for weapons.
					int newProb = (int)Mathf.Floor((float)tableChestList[i].Prob / (float)userWeaponList.Count);
					for (int j = 0; j < userWeaponList.Count; ++j)
					{
						sumProb += newProb;

						FindChestInfo chestInfo = new FindChestInfo();

						chestInfo.ItemType = tableChestList[i].ItemType;
						chestInfo.Item = userWeaponList[j];
						chestInfo.Amount = tableChestList[i].Amount;
						chestInfo.probSum = sumProb;
						chestInfo.goods = tableChestList[i].Goods;

						chestInfoList.Add(chestInfo);
					}

					userWeaponList.Clear();
				}
				else if (tableChestList[i].ItemType == GameObjectType.skill || tableChestList[i].ItemType == GameObjectType.gem || tableChestList[i].ItemType == GameObjectType.gold || tableChestList[i].ItemType == GameObjectType.new_character)
				{
					// Rows with zero probability are left out completely, so they can neither win
					// nor appear in the shuffled display list.
					if (tableChestList[i].Prob != 0)
					{
						// Non-skill rows always pass. A skill row is dropped when
						// CheckSkillEnableMaxLv returns true for its item.
						if (tableChestList[i].ItemType != GameObjectType.skill || !Immortal<UserDataManager>.instance.CheckSkillEnableMaxLv(tableChestList[i].Item))
						{
							sumProb += tableChestList[i].Prob;

							FindChestInfo chestInfo = new FindChestInfo();

							chestInfo.ItemType = tableChestList[i].ItemType;
							chestInfo.Item = tableChestList[i].Item;
							chestInfo.Amount = tableChestList[i].Amount;
							chestInfo.probSum = sumProb;
							chestInfo.goods = tableChestList[i].Goods;

							chestInfoList.Add(chestInfo);
						}
					}
				}
			}

			// Stays -1 if no entry's bound is above the random value, which happens when sumProb
			// is 0.
			index = -1;

			// Integer Random.Range excludes its upper bound, so the value is 0..sumProb-1.
			// Example: bounds 20, 40, 60, 100 and a roll of 45 pick the third entry, since 45 < 60
			// is the first bound passed; each entry wins with probability equal to its weight over
			// sumProb.
			int randomValue = UnityEngine.Random.Range(0, sumProb);
			for (int i = 0; i < chestInfoList.Count; ++i)
			{
				if (randomValue < chestInfoList[i].probSum)
				{
					index = i;

					// Only the winning entry is checked. A new_character prize the user already
					// owns (GetCharacterInfo returns non-null) is turned into a plain character
					// prize.
					if (chestInfoList[i].ItemType == GameObjectType.new_character)
					{
						if (Immortal<UserDataManager>.instance.GetCharacterInfo(chestInfoList[i].Item) != null)
						{
							chestInfoList[i].ItemType = GameObjectType.character;
						}
					}

					break;
				}
			}

			//============================
			for (int i = 0; i < chestInfoList.Count; ++i)
			{
				// Inserting each entry at a random position from 0 to Count builds a randomly
				// ordered copy of the pool; chestInfoList keeps the original order so the winner
				// can still be found by its old index.
				result.chestList.Insert(UnityEngine.Random.Range(0, result.chestList.Count + 1), chestInfoList[i]);
			}

			for (int i = 0; i < result.chestList.Count; ++i)
			{
				// FindChestInfo entries are compared by reference, so this finds the same winning
				// object at its new shuffled position. The index >= 0 test keeps a failed draw
				// from indexing chestInfoList with -1.
				if (index >= 0 && result.chestList[i] == chestInfoList[index])
				{
					index = i;
					break;
				}
			}

			result.findIndex = index;
		}

		return result;
	}

	/// <summary>
	/// Builds the same kind of display pool as OpenChest, but with no weights and no draw: the
	/// winner is always the entry for skill number 1. new_character rows and zero-probability
	/// filtering are not handled here, and every probSum is 0.
	/// </summary>
	public FindChestResult OpenTutorialChest(int chestNo)
	{
		FindChestResult result = new FindChestResult();
		if (ChestList.ContainsKey(chestNo))
		{
			List<TableChestInfo> tableChestList = ChestList[chestNo];

			List<FindChestInfo> chestInfoList = new List<FindChestInfo>();

			for (int i = 0; i < tableChestList.Count; ++i)
			{
				if (tableChestList[i].ItemType == GameObjectType.character)
				{
					List<int> userCharacterList = Immortal<UserDataManager>.instance.GetUserCharacterListChest();
					for (int j = 0; j < userCharacterList.Count; ++j)
					{
						FindChestInfo chestInfo = new FindChestInfo();

						chestInfo.ItemType = tableChestList[i].ItemType;
						chestInfo.Item = userCharacterList[j];
						chestInfo.Amount = tableChestList[i].Amount;
						chestInfo.probSum = 0;
						chestInfo.goods = tableChestList[i].Goods;

						chestInfoList.Add(chestInfo);
					}

					userCharacterList.Clear();
				}
				else if (tableChestList[i].ItemType == GameObjectType.weapon)
				{
					List<int> userWeaponList = Immortal<UserDataManager>.instance.GetUserWeaponListChest();
					for (int j = 0; j < userWeaponList.Count; ++j)
					{
						FindChestInfo chestInfo = new FindChestInfo();

						chestInfo.ItemType = tableChestList[i].ItemType;
						chestInfo.Item = userWeaponList[j];
						chestInfo.Amount = tableChestList[i].Amount;
						chestInfo.probSum = 0;
						chestInfo.goods = tableChestList[i].Goods;

						chestInfoList.Add(chestInfo);
					}

					userWeaponList.Clear();
				}
				else if (tableChestList[i].ItemType == GameObjectType.skill || tableChestList[i].ItemType == GameObjectType.gem || tableChestList[i].ItemType == GameObjectType.gold)
				{
					FindChestInfo chestInfo = new FindChestInfo();

					chestInfo.ItemType = tableChestList[i].ItemType;
					chestInfo.Item = tableChestList[i].Item;
					chestInfo.Amount = tableChestList[i].Amount;
					chestInfo.probSum = 0;
					chestInfo.goods = tableChestList[i].Goods;

					chestInfoList.Add(chestInfo);
				}
			}

			//============================
			int index = -1;
			// Picks the first pooled entry with skill type and item 1, so the chest passed in is
			// expected to contain that skill.
			for (int i = 0; i < chestInfoList.Count; ++i)
			{
				if (chestInfoList[i].ItemType == GameObjectType.skill && chestInfoList[i].Item == 1)
				{
					index = i;
					break;
				}
			}

			for (int i = 0; i < chestInfoList.Count; ++i)
			{
				// Same random-insertion shuffle as OpenChest; the winner's position is then looked
				// up by reference.
				result.chestList.Insert(UnityEngine.Random.Range(0, result.chestList.Count + 1), chestInfoList[i]);
			}

			for (int i = 0; i < result.chestList.Count; ++i)
			{
				if (result.chestList[i] == chestInfoList[index])
				{
					index = i;
					break;
				}
			}

			result.findIndex = index;
		}

		return result;
	}

	// =====================================================================
	private void LoadDailyMissionList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_DailyMissionList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableDailyMissionInfo tableInfo = new TableDailyMissionInfo();

					tableInfo.MissionNo = int.Parse(data[i]["MissionNo"].ToString());
					tableInfo.Category = int.Parse(data[i]["Category"].ToString());
					tableInfo.Desc = int.Parse(data[i]["Desc"].ToString());
					tableInfo.MissionType = (DailyMissionType)int.Parse(data[i]["MissionType"].ToString());
					tableInfo.MissionTarget = int.Parse(data[i]["MissionTarget"].ToString());
					tableInfo.SuccessCondition = int.Parse(data[i]["SuccessCondition"].ToString());
					tableInfo.ItemType = (GameObjectType)int.Parse(data[i]["ItemType"].ToString());
					tableInfo.Item = int.Parse(data[i]["Item"].ToString());
					tableInfo.Amount = int.Parse(data[i]["Amount"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();

					// Category 0 rows are step missions, readable publicly; any other category
					// goes to the private complete-mission table.
					if (tableInfo.Category == 0)
					{
						if (!DailyStepMissionList.ContainsKey(tableInfo.MissionNo))
							DailyStepMissionList.Add(tableInfo.MissionNo, tableInfo);
					}
					else
					{
						if (!DailyCompleteMissionList.ContainsKey(tableInfo.MissionNo))
							DailyCompleteMissionList.Add(tableInfo.MissionNo, tableInfo);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Picks one complete mission uniformly at random. Keys are copied into a list because the
	/// dictionary cannot be indexed by position; the table must be non-empty, because
	/// Random.Range(0, 0) returns 0 and keys[0] would then be out of range.
	/// </summary>
	public TableDailyMissionInfo GetRandomCompleteMissionInfo()
	{
		var tableList = TableManager.instance.DailyCompleteMissionList;

		List<int> keys = new List<int>();
		foreach (var pair in tableList)
		{
			keys.Add(pair.Key);
		}

		return tableList[keys[UnityEngine.Random.Range(0, keys.Count)]];
	}

	public TableDailyMissionInfo GetCompleteMissionInfo(int missionNo)
	{
		if (DailyCompleteMissionList.ContainsKey(missionNo))
			return DailyCompleteMissionList[missionNo];
		return null;
	}

	// =====================================================================
	private void LoadRotationAdRewardList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_RotationAdRewardList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableRotationAdRewardInfo tableInfo = new TableRotationAdRewardInfo();

					tableInfo.RewardNo = int.Parse(data[i]["RewardNo"].ToString());
					tableInfo.ItemType = (GameObjectType)int.Parse(data[i]["ItemType"].ToString());
					tableInfo.Item = int.Parse(data[i]["Item"].ToString());
					tableInfo.Amount = int.Parse(data[i]["Amount"].ToString());
					tableInfo.WaitTime = int.Parse(data[i]["WaitTime"].ToString());
					tableInfo.Goods = data[i]["Goods"].ToString();

					// Duplicate RewardNo rows keep the first occurrence.
					if (!RotationAdRewardList.ContainsKey(tableInfo.RewardNo))
						RotationAdRewardList.Add(tableInfo.RewardNo, tableInfo);
				}
			}

			finish();
		});
	}

	// =====================================================================
	private void LoadEnemyCharacterInfo(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_CharacterEnemy", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableCharacterEnemyInfo tableInfo = new TableCharacterEnemyInfo();

					tableInfo.No = int.Parse(data[i]["No"].ToString());
					tableInfo.AILv = int.Parse(data[i]["AILv"].ToString());
					// Invariant culture makes a decimal point parse the same on every device, so
					// "1.5" reads as 1.5 even when the current culture uses a comma as the decimal
					// separator.
					tableInfo.ActionCheckTerm = float.Parse(data[i]["ActionCheckTerm"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.AttackDistanceMinX = float.Parse(data[i]["AttackDistanceMinX"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.AttackDistanceMaxX = float.Parse(data[i]["AttackDistanceMaxX"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.AttackDistanceMinY = float.Parse(data[i]["AttackDistanceMinY"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.AttackDistanceMaxY = float.Parse(data[i]["AttackDistanceMaxY"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.DirectionCheck = int.Parse(data[i]["DirectionCheck"].ToString());
					tableInfo.DistanceCheck = int.Parse(data[i]["DistanceCheck"].ToString());

					// Rows for the same enemy character are appended in file order;
					// GetEnemyCharacterInfo treats that position as the level.
					if (EnemyCharacterInfo.ContainsKey(tableInfo.No))
						EnemyCharacterInfo[tableInfo.No].Add(tableInfo);
					else
					{
						List<TableCharacterEnemyInfo> newList = new List<TableCharacterEnemyInfo>();
						newList.Add(tableInfo);
						EnemyCharacterInfo.Add(tableInfo.No, newList);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// The level is clamped into 1..row count and used as a 1-based position in the list, not
	/// matched against AILv. Example: with 5 rows, lv 0 returns row 0, lv 3 returns row 2, and lv 9
	/// returns row 4.
	/// </summary>
	public TableCharacterEnemyInfo GetEnemyCharacterInfo(int characterNo, int lv)
	{
		if (EnemyCharacterInfo.ContainsKey(characterNo))
		{
			if (lv < 1)
				lv = 1;
			if (lv > EnemyCharacterInfo[characterNo].Count)
				lv = EnemyCharacterInfo[characterNo].Count;

			return EnemyCharacterInfo[characterNo][lv - 1];
		}
		return null;
	}

	private void LoadEnemySkillInfo(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_SkillEnemy", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableSkillEnemyInfo tableInfo = new TableSkillEnemyInfo();

					tableInfo.No = int.Parse(data[i]["No"].ToString());
					tableInfo.AILv = int.Parse(data[i]["AILv"].ToString());
					tableInfo.ActionCheckTerm = float.Parse(data[i]["ActionCheckTerm"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.SkillDistanceMinX = float.Parse(data[i]["SkillDistanceMinX"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.SkillDistanceMaxX = float.Parse(data[i]["SkillDistanceMaxX"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.SkillDistanceMinY = float.Parse(data[i]["SkillDistanceMinY"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.SkillDistanceMaxY = float.Parse(data[i]["SkillDistanceMaxY"].ToString(), CultureInfo.InvariantCulture);
					tableInfo.Direction = int.Parse(data[i]["Direction"].ToString());
					tableInfo.DistanceCheck = int.Parse(data[i]["DistanceCheck"].ToString());

					// Grouped by skill number in file order, mirroring the enemy character table.
					if (EnemySkillInfo.ContainsKey(tableInfo.No))
						EnemySkillInfo[tableInfo.No].Add(tableInfo);
					else
					{
						List<TableSkillEnemyInfo> newList = new List<TableSkillEnemyInfo>();
						newList.Add(tableInfo);
						EnemySkillInfo.Add(tableInfo.No, newList);
					}
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Same 1-based clamping as GetEnemyCharacterInfo: lv below 1 gives the first row, lv above the
	/// count gives the last.
	/// </summary>
	public TableSkillEnemyInfo GetEnemySkillInfo(int skillNo, int lv)
	{
		if (EnemySkillInfo.ContainsKey(skillNo))
		{
			if (lv < 1)
				lv = 1;
			if (lv > EnemySkillInfo[skillNo].Count)
				lv = EnemySkillInfo[skillNo].Count;

			return EnemySkillInfo[skillNo][lv - 1];
		}
		return null;
	}

	// =====================================================================
	private void LoadAchievementList(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_Achievement", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableAchievement tableData = new TableAchievement();

					tableData.AchieveType = (AchieveType)int.Parse(data[i]["AchieveType"].ToString());
					tableData.Record = int.Parse(data[i]["Record"].ToString());
					tableData.GoogleKey = data[i]["GoogleKey"].ToString();
					tableData.AppleKey = data[i]["AppleKey"].ToString();

					// Each achievement type keeps all its rows in file order, one per Record
					// threshold as listed.
					if (AchievementList.ContainsKey(tableData.AchieveType))
						AchievementList[tableData.AchieveType].Add(tableData);
					else
					{
						List<TableAchievement> newList = new List<TableAchievement>();
						newList.Add(tableData);
						AchievementList.Add(tableData.AchieveType, newList);
					}
				}
			}

			finish();
		});
	}

	// =====================================================================
	private void LoadLanguageTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_Language", data =>
		{
			for (int i = 0; i < data.Count; ++i)
			{
				LanguageData newData = new LanguageData();

				newData.ID = int.Parse(data[i]["ID"].ToString());
				// One slot per LanguageType value below count; each slot gets an empty
				// LanguageInfo first, so languages without a column still return a non-null entry.
				newData.Data = new LanguageInfo[(int)LanguageType.count];
				for (int j = 0; j < newData.Data.Length; ++j)
				{
					newData.Data[j] = new LanguageInfo();
				}

				newData.Data[(int)LanguageType.korean].Text = data[i]["KOR"].ToString();
				int fontSize = 0;
				// Font columns are optional: TryParse leaves FontSize at its default when a cell
				// is blank or not a number, while text columns are read as they are.
				if (int.TryParse(data[i]["KOR_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.korean].FontSize = fontSize;
				newData.Data[(int)LanguageType.english].Text = data[i]["ENG"].ToString();
				if (int.TryParse(data[i]["ENG_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.english].FontSize = fontSize;
				newData.Data[(int)LanguageType.french].Text = data[i]["FR"].ToString();
				if (int.TryParse(data[i]["FR_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.french].FontSize = fontSize;
				newData.Data[(int)LanguageType.spanish].Text = data[i]["ES"].ToString();
				if (int.TryParse(data[i]["ES_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.spanish].FontSize = fontSize;
				newData.Data[(int)LanguageType.german].Text = data[i]["DE"].ToString();
				if (int.TryParse(data[i]["DE_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.german].FontSize = fontSize;
				newData.Data[(int)LanguageType.chinese_hans].Text = data[i]["ZH-chs"].ToString();
				if (int.TryParse(data[i]["ZH-chs_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.chinese_hans].FontSize = fontSize;
				newData.Data[(int)LanguageType.russian].Text = data[i]["RU"].ToString();
				if (int.TryParse(data[i]["RU_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.russian].FontSize = fontSize;
				newData.Data[(int)LanguageType.japanese].Text = data[i]["JA"].ToString();
				if (int.TryParse(data[i]["JA_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.japanese].FontSize = fontSize;
				newData.Data[(int)LanguageType.arabic].Text = data[i]["AR-XA"].ToString();
				if (int.TryParse(data[i]["AR-XA_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.arabic].FontSize = fontSize;
				newData.Data[(int)LanguageType.vietnamese].Text = data[i]["VI"].ToString();
				if (int.TryParse(data[i]["VI_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.vietnamese].FontSize = fontSize;
				newData.Data[(int)LanguageType.chinese_hant].Text = data[i]["ZH-cht"].ToString();
				if (int.TryParse(data[i]["ZH-cht_Font"].ToString(), out fontSize))
					newData.Data[(int)LanguageType.chinese_hant].FontSize = fontSize;

				// Duplicate language IDs keep the first row read.
				if (!LanguageList.ContainsKey(newData.ID))
					LanguageList.Add(newData.ID, newData);
			}

			finish();
		});
	}

	/// <summary>
	/// Returns the entry for the given language by using the enum value as an array index, or null
	/// when the ID is not in the table.
	/// </summary>
	public LanguageInfo GetLanguageWord(int ID, LanguageType type)
	{
		if (LanguageList.ContainsKey(ID))
			return LanguageList[ID].Data[(int)type];
		return null;
	}

	// =====================================================================
	private void LoadAllocEnemyLvTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_AllocEnemyLv", data =>
		{
			for (int i = 0; i < data.Count; ++i)
			{
				TableAllocEnemyLv tableData = new TableAllocEnemyLv();

				tableData.Lv = int.Parse(data[i]["Lv"].ToString());
				tableData.CharacterLv = int.Parse(data[i]["CharacterLv"].ToString());
				tableData.WeaponLv = int.Parse(data[i]["WeaponLv"].ToString());

				// Rows with the same Lv form a pool; GetAllocEnemyLv picks one of them at random.
				if (AllocEnemyLvList.ContainsKey(tableData.Lv))
					AllocEnemyLvList[tableData.Lv].Add(tableData);
				else
				{
					List<TableAllocEnemyLv> newList = new List<TableAllocEnemyLv>();
					newList.Add(tableData);
					AllocEnemyLvList.Add(tableData.Lv, newList);
				}
			}

			finish();
		});
	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so any row of the level's pool can be chosen
	/// with equal chance. Example: 3 rows give index 0, 1 or 2. An unknown level returns null.
	/// </summary>
	public TableAllocEnemyLv GetAllocEnemyLv(int lv)
	{
		if (AllocEnemyLvList.ContainsKey(lv))
			return AllocEnemyLvList[lv][UnityEngine.Random.Range(0, AllocEnemyLvList[lv].Count)];
		return null;
	}

	// =====================================================================
	private void LoadWorldTourTable(Action finish)
	{
		Immortal<CSVReader>.instance.ReadNew("Table/Table_WorldTourList", data =>
		{
			if (data != null)
			{
				for (int i = 0; i < data.Count; ++i)
				{
					TableWorldTourInfo tableData = new TableWorldTourInfo();

					tableData.RoundNo = int.Parse(data[i]["RoundNo"].ToString());
					tableData.RoundName = int.Parse(data[i]["RoundName"].ToString());
					tableData.Location = int.Parse(data[i]["Location"].ToString());
					tableData.LocationName = int.Parse(data[i]["LocationName"].ToString());
					tableData.RoundType = int.Parse(data[i]["RoundType"].ToString());
					tableData.RewardType = (GameObjectType)int.Parse(data[i]["RewardType"].ToString());
					tableData.RewardAmount = int.Parse(data[i]["RewardAmount"].ToString());
					tableData.RewardChestNo = int.Parse(data[i]["RewardChestNo"].ToString());
					tableData.RewardChestAmount = int.Parse(data[i]["RewardChestAmount"].ToString());
					tableData.RewardCardType = int.Parse(data[i]["RewardCardType"].ToString());
					tableData.RewardCardNo = int.Parse(data[i]["RewardCardNo"].ToString());
					tableData.RewardCardAmount = int.Parse(data[i]["RewardCardAmount"].ToString());
					tableData.RewardCardTypeRetry = int.Parse(data[i]["RewardCardTypeRetry"].ToString());
					tableData.RewardCardNoRetry = int.Parse(data[i]["RewardCardNoRetry"].ToString());
					tableData.RewardCardAmountRetry = int.Parse(data[i]["RewardCardAmountRetry"].ToString());
					tableData.RewardGoods = data[i]["RewardGoods"].ToString();
					tableData.StageNo = int.Parse(data[i]["StageNo"].ToString());

					// Each round always has exactly three enemy slots, read from columns
					// Character1... to Character3...; a missing column for any slot makes the row
					// fail to load.
					tableData.EnemyInfo = new TableWorldTourEnemyInfo[3];
					for (int j = 0; j < 3; ++j)
					{
						// Builds the 1-based column prefix, so slot index 0 reads Character1No,
						// Character1Lv and so on.
						string sub = (j + 1).ToString();
						TableWorldTourEnemyInfo tableEnemyInfo = new TableWorldTourEnemyInfo();

						tableEnemyInfo.CharacterNo = int.Parse(data[i]["Character" + sub + "No"].ToString());
						tableEnemyInfo.CharacterLv = int.Parse(data[i]["Character" + sub + "Lv"].ToString());
						tableEnemyInfo.CharacterWeaponLv = int.Parse(data[i]["Character" + sub + "WeaponLv"].ToString());
						tableEnemyInfo.CharacterSkillType = int.Parse(data[i]["Character" + sub + "SkillType"].ToString());
						tableEnemyInfo.CharacterSkillLv = int.Parse(data[i]["Character" + sub + "SkillLv"].ToString());
						tableEnemyInfo.CharacterAILv = int.Parse(data[i]["Character" + sub + "AILv"].ToString());

						tableData.EnemyInfo[j] = tableEnemyInfo;
					}

					// Duplicate round numbers keep the first row.
					if (!WorldTourList.ContainsKey(tableData.RoundNo))
						WorldTourList.Add(tableData.RoundNo, tableData);

					// The maximum is updated even for duplicate rows that were not stored, since
					// it only depends on RoundNo.
					if (tableData.RoundNo > maxWorldTourRoundNo)
						maxWorldTourRoundNo = tableData.RoundNo;
				}
			}

			finish();
		});
	}

	public TableWorldTourInfo GetWorldTourInfo(int RoundNo)
	{
		if (WorldTourList.ContainsKey(RoundNo))
			return WorldTourList[RoundNo];
		return null;
	}

	/// <summary>
	/// Reflects the loaded table only after LoadWorldTourTable has run; before that it returns 0.
	/// </summary>
	public int GetMaxWorldTourRoundNo()
	{
		return maxWorldTourRoundNo;
	}
}
