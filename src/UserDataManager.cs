/*
 * Holds the player's save state for a Unity game and is the one place that reads, changes and
 * persists it. Load fills two records from PlayerPrefs, or builds new-player defaults when they
 * are absent, then caches the highest character, weapon and skill levels. The first record is
 * AES-encrypted JSON of progress, currency, chests, missions and shop cards; the second is plain
 * JSON of settings. Most mutators edit the in-memory UserData and call Save at once, which
 * re-serializes and re-encrypts the whole record; settings go through SaveEtcInfo instead. Upgrade
 * checks compare owned amounts against per-level costs from TableManager, and new maximum levels
 * feed UpdateAchievementRecord, which unlocks Google Play achievements when a record matches
 * exactly.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UserDataManager : Immortal<UserDataManager>
{
    /// <summary>
    /// Progress record persisted by Save under the "NinjaBattleUserData" key in encrypted form;
    /// Load and SetUserInfoSaveData replace it wholesale.
    /// </summary>
    UserData userData = new UserData();
    /// <summary>
    /// Settings record persisted as plain JSON under "EtcUserInfo" by SaveEtcInfo, separately from
    /// userData, so changing a setting never rewrites the encrypted blob.
    /// </summary>
    UserEtcInfo userEtcInfo = new UserEtcInfo();
    /// <summary>
    /// Two characters cut from positions 10 and 11 of the user key; stays empty until SetUserKey
    /// runs or Load finds a key exactly 12 characters long.
    /// </summary>
    string countryCode = "";

    #region 성장 구간별 최대 Lv
    /// <summary>
    /// Cached maxima across owned characters, weapons and skills. They start at 0, are raised in
    /// Load and on each level-up, and are never lowered, so a second Load keeps any higher value
    /// already cached.
    /// </summary>
    int maxCharacterLv = 0;
    int maxWeaponLv = 0;
    int maxSkillLv = 0;
    #endregion

	/// <summary>
	/// Setter stores the time without calling Save, so the value is lost on restart unless some
	/// later mutator saves.
	/// </summary>
	public int ShopChestRefreshTime
	{
        get { return userData.shopChestRefreshTime; }
        set { userData.shopChestRefreshTime = value; }

	}
	/// <summary>
	/// Read-only here; only SetShopCardList writes this value, stamping it with the current time
	/// when it deals new cards.
	/// </summary>
	public int GetShopCardRefreshTime
	{
		get { return userData.shopCardRefreshTime; }
	}
    /// <summary>
    /// Holds 0 or 1, toggled by SetOpenFreeChest and ResetOpenFreeChest, each of which saves
    /// immediately.
    /// </summary>
    public int IsOpenFreeChestState
	{
        get { return userData.openFreeChestState; }
	}
    public void SetOpenFreeChest()
	{
        userData.openFreeChestState = 1;
        Save();
	}
    public void ResetOpenFreeChest()
	{
        userData.openFreeChestState = 0;
        Save();
    }

	/// <summary>
	/// Like ShopChestRefreshTime, the setter does not persist on its own.
	/// </summary>
	public int TagMatchRefreshTime
	{
		get { return userData.tagMatchRefreshTime; }
		set { userData.tagMatchRefreshTime = value; }

	}
	public string GetUserKey()
    {
        return userData.UserKey;
    }

	/// <summary>
	/// Substring(10, 2) throws ArgumentOutOfRangeException for keys shorter than 12 characters, and
	/// that happens before the key is saved, although userData.UserKey has already been assigned in
	/// memory.
	/// </summary>
	public void SetUserKey(string key)
	{
		userData.UserKey = key;
        countryCode = key.Substring(10, 2);
        Save();
	}

	public string GetNickName()
	{
		return userData.nickName;
	}

	public void SetNickName(string nickName)
	{
        userData.nickName = nickName;
        Save();
    }

    /// <summary>
    /// Appends the Base64 of the nickname's UTF-8 bytes to the key; for a nickname "Ab" the bytes
    /// 0x41 0x62 encode as "QWI=", giving key + "QWI=".
    /// </summary>
    public string GetFullUserKey()
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(userData.nickName);
        return userData.UserKey + System.Convert.ToBase64String(bytes);
    }

    public string GetCountryCode()
    {
        return countryCode;
    }

	public int GetLv()
	{
		return userData.lv;
	}

	/// <summary>
	/// The balance is stored split across value and randValue and is always read as their sum; with
	/// an empty list, as before Load creates one, it reads as 0.
	/// </summary>
	public int GetGem()
	{
		if(userData.gemList.Count > 0)
        {
            return userData.gemList[0].value + userData.gemList[0].randValue;
        }

		return 0;
	}

	public int GetGold()
	{ 
		if(userData.goldList.Count > 0)
        {
            return userData.goldList[0].value + userData.goldList[0].randValue;
		}

		return 0;
	}
    #region 튜토리얼 완료 여부
    public bool GetTutorialFinish()
	{
		return userData.tutorialFinish;
	}

	/// <summary>
	/// Also sets the "GooglePlayLogin" PlayerPrefs int to 1. Once the tutorial flag is true, every
	/// later Load increments gameRunCount.
	/// </summary>
	public void SetTutorialFinish()
	{
		userData.tutorialFinish = true;
        Save();

        PlayerPrefs.SetInt("GooglePlayLogin", 1);
    }
    #endregion

    #region 로드, 세이브
    /// <summary>
    /// Order matters: user data is decrypted or defaulted first, because the level caches, the run
    /// counter and the country code all read it afterwards. TimeManager and TableManager instances
    /// must already be available, since the default branch and CheckAllItemMaxLv call them.
    /// </summary>
    public void Load()
    {
        string jsonData = PlayerPrefs.GetString("NinjaBattleUserData", "");
        // An empty string, whether never written or cleared by ResetData, sends the player down
        // the new-player branch below.
        if (jsonData.Length > 0)
        {
            string keyString = "SAVE_DATA_KEY_PLACEHOLDER_32CHRS";
            //keyString을 이용한 AES256으로 복호화 한다
            string decryptedStr = AES256Cipher.AES_decrypt(jsonData, keyString);

            userData = JsonUtility.FromJson<UserData>(decryptedStr);
        }
        else
        {
            #region 기본 지급 캐릭터
            // Every new player starts with characters 1 and 2 at level 1 with weapon level 1, no
            // skills attached and no upgrade pieces.
            UserCharacterInfo first = new UserCharacterInfo();
            first.characterNo = 1;
            first.lv = 1;
            first.weaponLv = 1;
            first.skill01 = 0;
            first.skill02 = 0;
            first.amount = 0;
            userData.characterList.Add(first);

            UserCharacterInfo second = new UserCharacterInfo();
            second.characterNo = 2;
            second.lv = 1;
            second.weaponLv = 1;
            second.skill01 = 0;
            second.skill02 = 0;
            second.amount = 0;
            userData.characterList.Add(second);
            #endregion

            #region 돌림판 광고창 정보
            userData.rotateAdInfo = new UserRotateAdInfo();
            userData.rotateAdInfo.rewardNo = 1;
            userData.rotateAdInfo.startTime = TimeManager.instance.GetCurrentTime();
            userData.achieveRecord = new UserAchieveRecord();
            #endregion

            #region 기본 재화 지급(유저 가입시)
            // Each currency starts at a zero balance stored as two offsetting halves. Random.Range
            // with ints excludes the upper bound, so r is in 100..9999. For r = 2500, value
            // becomes -2500 and randValue 2500, and GetGold returns 0.
            int randAddAmount = Random.Range(100, 10000);
            userData.goldList.Add(new UserDataInt());
            userData.goldList[0].randValue = randAddAmount;
            userData.goldList[0].value -= randAddAmount;

            randAddAmount = Random.Range(100, 10000);
            userData.gemList.Add(new UserDataInt());
            userData.gemList[0].randValue = randAddAmount;
            userData.gemList[0].value -= randAddAmount;
            #endregion

            // Saves right away so the defaults, including the random split, are what the next Load
            // decrypts.
            Save();
        }

        #region 성장 구간 Lv Caching 체크
        // 성장 Lv Check
        for (int i = 0; i < userData.characterList.Count; i++)
        {
            // The weapon maximum comes from the same character list, because weapon levels live on
            // UserCharacterInfo.
            if (userData.characterList[i].lv > maxCharacterLv)
                maxCharacterLv = userData.characterList[i].lv;
        }

        for (int i = 0; i < userData.characterList.Count; i++)
        {
            if (userData.characterList[i].weaponLv > maxWeaponLv)
                maxWeaponLv = userData.characterList[i].weaponLv;
        }

        for (int i = 0; i < userData.skillList.Count; i++)
        {
            if (userData.skillList[i].lv > maxSkillLv)
                maxSkillLv = userData.skillList[i].lv;
        }
        #endregion

        // UserEtc 데이터(사운드, 튜토리얼, 리뷰 유도, 언어) 로드 및 초기화
        string jsonEtcData = PlayerPrefs.GetString("EtcUserInfo", "");
        // When no settings exist, the device language picks the initial language; any system
        // language not listed keeps UserEtcInfo's default languageType.
        if (jsonEtcData.Length > 0)
        {
            userEtcInfo = JsonUtility.FromJson<UserEtcInfo>(jsonEtcData);
        }
        else
        {
            #region OS별 언어 설정
            if (Application.systemLanguage == SystemLanguage.Korean)
                userEtcInfo.languageType = (int)LanguageType.korean;
            else if (Application.systemLanguage == SystemLanguage.English)
                userEtcInfo.languageType = (int)LanguageType.english;
            else if (Application.systemLanguage == SystemLanguage.French)
                userEtcInfo.languageType = (int)LanguageType.french;
            else if (Application.systemLanguage == SystemLanguage.Spanish)
                userEtcInfo.languageType = (int)LanguageType.spanish;
            else if (Application.systemLanguage == SystemLanguage.German)
                userEtcInfo.languageType = (int)LanguageType.german;
            else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
                userEtcInfo.languageType = (int)LanguageType.chinese_hans;
            else if (Application.systemLanguage == SystemLanguage.Russian)
                userEtcInfo.languageType = (int)LanguageType.russian;
            else if (Application.systemLanguage == SystemLanguage.Japanese)
                userEtcInfo.languageType = (int)LanguageType.japanese;
            else if (Application.systemLanguage == SystemLanguage.Arabic)
                userEtcInfo.languageType = (int)LanguageType.arabic;
            else if (Application.systemLanguage == SystemLanguage.Vietnamese)
                userEtcInfo.languageType = (int)LanguageType.vietnamese;

            #endregion
            SaveEtcInfo();
        }

        // Counts launches only after the tutorial is finished, and saves the settings record each
        // time.
        if(GetTutorialFinish() == true)
		{
            userEtcInfo.gameRunCount += 1;
            SaveEtcInfo();
        }

        CheckAllItemMaxLv();
        // A soundState of 1 pauses all audio at startup; SetSoundState itself only stores the
        // value and does not touch AudioListener.
        if (userEtcInfo.soundState == 1)
            AudioListener.pause = true;

        // Country Info
        if (userData.UserKey.Length == 12)
            countryCode = userData.UserKey.Substring(10, 2);
    }

    /// <summary>
    /// Serializes the entire UserData on every call, so each small change such as one gold addition
    /// rewrites and re-encrypts the full blob.
    /// </summary>
    public void Save()
    {
        string jsonData = JsonUtility.ToJson(userData);
        string keyString = "SAVE_DATA_KEY_PLACEHOLDER_32CHRS";
        //keyString을 이용해 AES256방식으로 암호화 한다
        string encryptedStr = AES256Cipher.AES_encrypt(jsonData, keyString);
        PlayerPrefs.SetString("NinjaBattleUserData", encryptedStr);
    }

    public void SaveEtcInfo()
    {
        string jsonData = JsonUtility.ToJson(userEtcInfo);

        PlayerPrefs.SetString("EtcUserInfo", jsonData);
    }
    #endregion

    #region 재화 관리(골드, 젬("별")) 증감 및 사용 로직, 랜덤재화 지급로직
    /// <summary>
    /// Adds to value only and leaves randValue alone, so the visible sum moves by exactly amount.
    /// With value -2500 and randValue 2500, AddGem(100) yields -2400 and returns 100. Requires
    /// gemList to hold an entry, which Load guarantees for new players.
    /// </summary>
    public int AddGem(int amount)
	{
		userData.gemList[0].value += amount;
		Save();
		return GetGem();
	}

	public int AddGold(int amount)
	{
		userData.goldList[0].value += amount;
		Save();
		return GetGold();
	}

	public void Init()
	{
	}

	/// <summary>
	/// Compares the combined balance before spending, so a failed purchase changes nothing and does
	/// not save. With 150 gold, UseGold(200) returns false; UseGold(100) leaves 50.
	/// </summary>
	public bool UseGold(int amount)
	{
		if(GetGold() < amount)
        {
			return false;
        }
        userData.goldList[0].value -= amount;
        Save();
        return true;
    }
    public bool UseGem(int amount)
    {
        if (GetGem() < amount)
        {
            return false;
        }
        userData.gemList[0].value -= amount;
        Save();
        return true;
    }
    #endregion

    #region 캐릭터, 무기 보유량 및 레벨 체크, 장착한 스킬 여부 체크, 획득시 초기화 로직
    public bool IsCharacterUnlock(int characterIndex)
    {
        return GetCharacterInfo(characterIndex) != null;
    }
    /// <summary>
    /// 경험치로 획득을 최대치 만들 수 있는 캐릭터 목록
    /// </summary>
    /// <returns></returns>
    public List<int> GetUserCharacterListChest()
	{
        List<int> list = new List<int>();
		for (int i = 0; i < userData.characterList.Count; i++)
		{
            if(!CheckCharacterEnableMaxLv(userData.characterList[i].characterNo))
            {
                list.Add(userData.characterList[i].characterNo);
            }
		}

		return list;
	}
    /// <summary>
    /// 경험치로 획득을 최대치 만들 수 있는 무기 목록
    /// </summary>
    /// <returns></returns>
    public List<int> GetUserWeaponListChest()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < userData.characterList.Count; i++)
		{
			if (!CheckWeaponEnableMaxLv(userData.characterList[i].characterNo))
			{
				list.Add(userData.characterList[i].characterNo);
			}
		}

		return list;
	}
    #region 캐릭터 정보
    /// <summary>
    /// Linear search returning the first match, or null when the character is not owned; with
    /// duplicate numbers, such as those TestLoad can add, later entries are unreachable.
    /// </summary>
    public UserCharacterInfo GetCharacterInfo(int characterIndex)
	{
		for (int i = 0; i < userData.characterList.Count; i++)
		{
			if(userData.characterList[i].characterNo == characterIndex)
            {
				return userData.characterList[i];
            }
		}

		return null;
	}
    /// <summary>
    /// 스킬을 장착한 캐릭터
    /// </summary>
    /// <param name="skillIndex"></param>
    /// <returns></returns>
    public int GetSkillAttachCharacter(int skillIndex)
	{
		for (int i = 0; i < userData.characterList.Count; i++)
		{
			if (userData.characterList[i].skill01 == skillIndex)
            {
				return userData.characterList[i].characterNo;
            }
		}

		return -1;
	}

	/// <summary>
	/// Does nothing, and does not save, when the character already exists, so duplicate rewards
	/// never reset progress.
	/// </summary>
	public void AddNewCharacter(int characterIndex)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);
		if(info == null)
		{
			info = new UserCharacterInfo();
			info.characterNo = characterIndex;
			info.lv = 1;
			info.weaponLv = 1;
			info.skill01 = 0;
			info.skill02 = 0;
			info.amount = 0;
			userData.characterList.Add(info);
			Save();
		}
	}

	public void AddCharacterAmount(int characterIndex, int amount)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);
		if (info != null)
		{
			info.amount += amount;
			Save();
		}
	}

	/// <summary>
	/// Callers must pass an owned character number, because the lookup result is dereferenced
	/// directly. The previous skill01 is overwritten without being detached elsewhere.
	/// </summary>
	public void AttachSkill(int characterIndex, int skillIndex)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);

		info.skill01 = skillIndex;
		
		Save();
	}

	/// <summary>
	/// Clears only the first character holding the skill and saves only when one is found.
	/// </summary>
	public void DetachSkill(int skillIndex)
	{
		for (int i = 0; i < userData.characterList.Count; i++)
		{
			if(userData.characterList[i].skill01 == skillIndex)
            {
				userData.characterList[i].skill01 = 0;
				Save();
				break;
            }
		}
	}

	/// <summary>
	/// Consumes needAmount pieces and raises the level by one. The achievement is reported only
	/// when the new level beats every earlier maximum: with maxCharacterLv 4, a character going
	/// from 4 to 5 sets the cache to 5 and reports 5. The character must be owned.
	/// </summary>
	public bool UpgradeCharacterLv(int characterIndex, int needAmount)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);

		if(info.amount >= needAmount)
        {
			info.amount -= needAmount;
			info.lv += 1;

            if(info.lv > maxCharacterLv)
            {
                maxCharacterLv = info.lv;
                UpdateAchievementRecord(AchieveType.CharacterLv, maxCharacterLv);
            }

			Save();
			return true;
        }

		return false;
	}

	public void AddWeaponAmount(int characterIndex, int amount)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);
		if (info != null)
		{
			info.weaponAmount += amount;
			Save();
		}
	}

	/// <summary>
	/// Same flow as UpgradeCharacterLv, but it spends weaponAmount and raises weaponLv and the
	/// weapon maximum.
	/// </summary>
	public bool UpgradeWeaponLv(int characterIndex, int needAmount)
	{
		UserCharacterInfo info = GetCharacterInfo(characterIndex);

		if (info.weaponAmount >= needAmount)
		{
            info.weaponAmount -= needAmount;
			info.weaponLv += 1;

            if (info.weaponLv > maxWeaponLv)
            {
                maxWeaponLv = info.weaponLv;
                UpdateAchievementRecord(AchieveType.WeaponLv, maxWeaponLv);
            }

            Save();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns 0 when no characters are owned.
	/// </summary>
	public int GetMaxUnlockCharacterNo()
	{
		int maxCharNo = 0;
		for (int i = 0; i < userData.characterList.Count; i++)
		{
			if(userData.characterList[i].characterNo > maxCharNo)
            {
				maxCharNo = userData.characterList[i].characterNo;
            }
		}

		return maxCharNo;
	}
    /// <summary>
    /// 보유 캐릭터 중 임의의 캐릭터 번호 Get
    /// </summary>
    /// <returns></returns>
    public int GetRandomCharacterNo()
	{
		// Random.Range(int, int) excludes the maximum, so each owned character is equally likely.
		// The list must not be empty, or index 0 is out of range.
		int index = Random.Range(0, userData.characterList.Count);
        return userData.characterList[index].characterNo;
	}

	public int GetCharacterCount()
	{
        return userData.characterList.Count;
	}
    #endregion
    #region 스킬 정보
    public UserSkillInfo GetSkillInfo(int skillIndex)
	{
		for (int i = 0; i < userData.skillList.Count; i++)
		{
			if(userData.skillList[i].skillNo == skillIndex)
            {
				return userData.skillList[i];
            }
		}

		return null;
	}

	public int GetSkillAmount(int skillIndex)
	{
		for (int i = 0; i < userData.skillList.Count; i++)
		{
			if (userData.skillList[i].skillNo == skillIndex)
			{
				return userData.skillList[i].amount;
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns 1 after adding to a skill already owned, and 0 after creating it at level 1 with the
	/// given amount.
	/// </summary>
	public int AddSkillAmount(int skillIndex, int amount)
	{
		UserSkillInfo info = GetSkillInfo(skillIndex);
        if (info != null)
        {
            info.amount += amount;
            Save();
            return 1; // 보유중인 스킬 획득 시 1
        }
        else
        {
            info = new UserSkillInfo();
            info.skillNo = skillIndex;
            info.lv = 1;
            info.amount = amount;
            userData.skillList.Add(info);
            Save();
        }

		return 0; // 신규 획득 시 0
		
	}

	/// <summary>
	/// Mirrors UpgradeCharacterLv for skills, which must already be owned; it raises maxSkillLv and
	/// reports SkillLv only on a new maximum.
	/// </summary>
	public bool UpgradeSkillLv(int skillIndex, int needAmount)
	{
		UserSkillInfo info = GetSkillInfo(skillIndex);

		if (info.amount >= needAmount)
		{
            info.amount -= needAmount;
			info.lv += 1;

            if (info.lv > maxSkillLv)
            {
                maxSkillLv = info.lv;
                UpdateAchievementRecord(AchieveType.SkillLv, maxSkillLv);
            }

            Save();
			return true;
		}

		return false;
	}

	public int GetSkillCount()
	{
        return userData.skillList.Count;
	}
    #endregion
    #region 장착 여부 및 각종 Max Lv 체크
    /// <summary>
    /// Returns true as soon as any one of three upgrades is affordable: the character level, the
    /// weapon level, or the level of the skill in skill01. Each table entry at index lv holds the
    /// cost of going from lv to lv + 1, and a level at or beyond the table's count is treated as
    /// maxed. Unowned characters return false.
    /// </summary>
    public bool IsEnableUpgrade(int characterNo)
	{
		UserCharacterInfo charInfo = GetCharacterInfo(characterNo);
        if(charInfo != null)
        {
			// 캐릭터 강화 체크
			List<TableCharacterUpgradeInfo> tableCharUpgradeList = TableManager.instance.CharacterUpgradeList[characterNo];
			if (charInfo.lv < tableCharUpgradeList.Count)
			{
				TableCharacterUpgradeInfo upgradeInfo = tableCharUpgradeList[charInfo.lv];
				if (charInfo.amount >= upgradeInfo.UpgradeAmount)
				{
					return true;
				}
			}

			// 무기 강화 체크
			TableCharacterInfo characterInfo = TableManager.instance.CharacterList[charInfo.characterNo];
			List<TableWeaponInfo> tableWeaponList = TableManager.instance.WeaponList[characterInfo.WeaponNo];
			if (charInfo.weaponLv < tableWeaponList.Count)
			{
				TableWeaponInfo upgradeInfo = tableWeaponList[charInfo.weaponLv];
				if(charInfo.weaponAmount >= upgradeInfo.UpgradeAmount)
                {
					return true;
                }
			}

            // 스킬 강화 체크
            if(charInfo.skill01 > 0)
            {
                UserSkillInfo skillInfo = GetSkillInfo(charInfo.skill01);
                if(skillInfo != null)
                {
					List<TableSkillInfo> tableSkillList = TableManager.instance.SkillList[skillInfo.skillNo];
					if (skillInfo.lv < tableSkillList.Count)
					{
						TableSkillInfo upgradeInfo = tableSkillList[skillInfo.lv];
						if (skillInfo.amount >= upgradeInfo.UpgradeAmount)
						{
							return true;
						}
					}
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Sums the costs of every remaining level, table indices from the current level to the end,
	/// and compares the sum with held pieces. With five entries, lv 3 and costs 20 and 30 at
	/// indices 3 and 4, it needs 50. At or past the last level the sum is 0, so the result is true;
	/// unowned characters give false.
	/// </summary>
	public bool CheckCharacterEnableMaxLv(int characterNo)
	{
		UserCharacterInfo charInfo = GetCharacterInfo(characterNo);
		if (charInfo != null)
		{
			List<TableCharacterUpgradeInfo> tableCharUpgradeList = TableManager.instance.CharacterUpgradeList[characterNo];
			int needAmount = 0;
			for (int i = 0; i < tableCharUpgradeList.Count; i++)
			{
				if(i >= charInfo.lv)
                {
					TableCharacterUpgradeInfo upgradeInfo = tableCharUpgradeList[i];
					needAmount += upgradeInfo.UpgradeAmount;
				}	
			}

			if (charInfo.amount >= needAmount)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Same summation over the weapon table reached through the character's WeaponNo, compared
	/// against weaponAmount.
	/// </summary>
	public bool CheckWeaponEnableMaxLv(int characterNo)
	{
		UserCharacterInfo charInfo = GetCharacterInfo(characterNo);
		if (charInfo != null)
		{
			TableCharacterInfo characterInfo = TableManager.instance.CharacterList[charInfo.characterNo];
			List<TableWeaponInfo> tableWeaponList = TableManager.instance.WeaponList[characterInfo.WeaponNo];
            int needAmount = 0;
            for (int i = 0; i < tableWeaponList.Count; i++)
			{
                if(i >=charInfo.weaponLv)
                {
                    needAmount += tableWeaponList[i].UpgradeAmount;
                }
			}

			if (charInfo.weaponAmount >= needAmount)
            {
				return true;
            }
		}

		return false;
	}

	/// <summary>
	/// Same summation over the skill table keyed by skillNo; unowned skills return false.
	/// </summary>
	public bool CheckSkillEnableMaxLv(int skillNo)
	{
		UserSkillInfo skillInfo = GetSkillInfo(skillNo);
		if (skillInfo != null)
		{
			List<TableSkillInfo> tableSkillList = TableManager.instance.SkillList[skillNo];
			int needAmount = 0;
			for (int i = 0; i < tableSkillList.Count; i++)
			{
				if(i >= skillInfo.lv)
                {
					needAmount += tableSkillList[i].UpgradeAmount;
				}
			}

			if (skillInfo.amount >= needAmount)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Walks each table and stops at the first key whose check returns false; because unowned items
	/// return false, a walk usually ends at the first item the player does not have. The results
	/// are not stored anywhere.
	/// </summary>
	void CheckAllItemMaxLv()
    {
		foreach(KeyValuePair<int, TableCharacterInfo> iter in TableManager.instance.CharacterList)
		{
			if(!CheckCharacterEnableMaxLv(iter.Key))
            {
				break;
            }
		}

		foreach (KeyValuePair<int, TableCharacterInfo> iter in TableManager.instance.CharacterList)
		{
			if (!CheckWeaponEnableMaxLv(iter.Key))
			{
				break;
			}
		}

		foreach (KeyValuePair<int, List<TableSkillInfo>> iter in TableManager.instance.SkillList)
		{
			if (!CheckSkillEnableMaxLv(iter.Key))
			{
				break;
			}
		}
	}

    #endregion
    #endregion
    #region 우편함 뽑기 정보
    public UserChestInfo GetUserChestInfo(int chestNo)
	{
		for (int i = 0; i < userData.chestList.Count; i++)
		{
			if (userData.chestList[i].chestNo == chestNo)
			{
				return userData.chestList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the new count for that chest number, creating an entry on first receipt.
	/// </summary>
	public int AddChestAmount(int chestNo, int amount)
	{
		UserChestInfo info = GetUserChestInfo(chestNo);
		if(info != null)
        {
			info.amount	+= amount;
			Save();
			return info.amount;
        }
		else
        {

			UserChestInfo newUserChest = new UserChestInfo();
            newUserChest.chestNo = chestNo;
            newUserChest.amount = amount;
            userData.chestList.Add(newUserChest);
            Save();
            return amount;
		}
	}

	/// <summary>
	/// Open
	/// </summary>
	/// <param name="chestNo"></param>
	/// <returns>-1 : 갯수 없음, 나머지 index : 갯수</returns>
	public int OpenChest(int chestNo)
	{
		UserChestInfo info = GetUserChestInfo(chestNo);

		if (info != null)
		{
			if (info.amount > 0)
			{
				info.amount -= 1;
				Save();
				return info.amount;
			}

			return -1;
		}

		return -1;
	}

    /// <summary>
    /// 무료 갯수 뽑기 가능, Chest No 리턴
    /// </summary>
    public int IsEnableOpenChest()
    {
        // 보유중인 우편함 중 최고(최하단 우편함 존재시 반환)
        int maxChestNo = 0;
        for (int i = 0; i < userData.chestList.Count; i++)
        {
            if(userData.chestList[i].amount > 0)
            {
                if(userData.chestList[i].chestNo > maxChestNo)
                {
					maxChestNo = userData.chestList[i].chestNo;
				}
                
            }
        }
        if(maxChestNo > 0)
        {
            return maxChestNo;
        }

        // 무료 우편함 시간 체크 1(Chest no), 재화 우편함 아무것도 없을시 체크 0
        if (ShopChestRefreshTime + GameConfig.instance.GetChestRefreshTime - TimeManager.instance.GetCurrentTime() <= 0)
        {
            return 1;
        }
		else
		{
            // The loop never goes past index 0: it returns or breaks on the first card, and it
            // reaches -1 when the card list is empty.
            for (int i = 0; i < userData.shopCardList.Count; i++)
            {
                if (i == 0 && userData.shopCardList[i].state == (int)ProductState.PRODUCT_STATE_NOT_BUY)
                    return 0;

                break;
            }
		}

        return -1;
    }
    #endregion
    #region 돌림판 정보
    /// <summary>
    /// Lazily creates the record for data that lacks it, starting at reward 1 from the current
    /// time, but does not save that creation.
    /// </summary>
    public UserRotateAdInfo GetRotateAdInfo()
    {
        if(userData.rotateAdInfo == null)
        {
            userData.rotateAdInfo = new UserRotateAdInfo();
            userData.rotateAdInfo.rewardNo = 1;
            userData.rotateAdInfo.startTime = TimeManager.instance.GetCurrentTime();
        }

        return userData.rotateAdInfo;
    }

    /// <summary>
    /// Every call restarts the timer at the current time and persists.
    /// </summary>
    public void SetRotateAdInfo(int rewardNo)
    {
        if (userData.rotateAdInfo == null)
        {
            userData.rotateAdInfo = new UserRotateAdInfo();
        }
        userData.rotateAdInfo.rewardNo = rewardNo;
        userData.rotateAdInfo.startTime = TimeManager.instance.GetCurrentTime();
        Save();
    }

    #endregion

    #region 오늘의 미션 정보
    /// <summary>
    /// Generates missions only when none exist; a day rollover is picked up only by calling
    /// CheckNewDailyMission directly.
    /// </summary>
    public UserDailyMissionInfo GetDailyMissionInfo()
	{
        if(userData.dailyMissionInfo == null)
        {
            CheckNewDailyMission();
        }

        return userData.dailyMissionInfo;
	}

    /// <summary>
    /// 새로운 데일리미션 체크(자정 지났으면 true를 반환하여 미션 재생성 요청)
    /// </summary>
    /// <returns></returns>
    public bool CheckNewDailyMission()
    {
        // 비교하여 자정지났으면 새로운 데일리미션 세팅
        bool isNewDailyMission = false;
        int currentDay = TimeManager.instance.GetCurrentDay();
        if (userData.dailyMissionInfo != null)
        {
            if (userData.dailyMissionInfo.day != currentDay)
                isNewDailyMission = true;
        }
        else
        {
            userData.dailyMissionInfo = new UserDailyMissionInfo();
            userData.dailyMissionInfo.missionInfo = new UserMissionRecord[3] { new UserMissionRecord(), new UserMissionRecord(), new UserMissionRecord() };
            isNewDailyMission = true;
        }

        if (isNewDailyMission)
        {
            Dictionary<int, TableDailyMissionInfo> tableDailyStepMissionList = TableManager.instance.DailyStepMissionList;
            List<TableDailyMissionInfo> list = new List<TableDailyMissionInfo>();
            foreach (KeyValuePair<int,TableDailyMissionInfo> iter in tableDailyStepMissionList)
            {
                list.Add(iter.Value);
            }

            // Guards against loaded data whose array is missing or not exactly three long, because
            // the rest of the daily-mission code indexes 0 to 2 directly.
            if (userData.dailyMissionInfo.missionInfo == null)
                userData.dailyMissionInfo.missionInfo = new UserMissionRecord[3] { new UserMissionRecord(), new UserMissionRecord(), new UserMissionRecord() };
            if(userData.dailyMissionInfo.missionInfo.Length != 3)
                userData.dailyMissionInfo.missionInfo = new UserMissionRecord[3] { new UserMissionRecord(), new UserMissionRecord(), new UserMissionRecord() };

            for (int i = 0; i < 3; i++)
            {
                int rand = Random.Range(0, list.Count);

                TableDailyMissionInfo item = list[rand];
                if (userData.dailyMissionInfo.missionInfo[i] == null)
                    userData.dailyMissionInfo.missionInfo[i] = new UserMissionRecord();

                userData.dailyMissionInfo.missionInfo[i].MissionNo = item.MissionNo;
                userData.dailyMissionInfo.missionInfo[i].MissionRecord = 0;
                userData.dailyMissionInfo.missionInfo[i].MissionType = item.MissionType;
                userData.dailyMissionInfo.missionInfo[i].MissionTarget = item.MissionTarget;
                userData.dailyMissionInfo.missionInfo[i].State = (int)DailyMissionState.DAILY_MISSION_STATE_NOT_COMPLETE;
                list.RemoveAt(rand);
            }

            userData.dailyMissionInfo.completeMissionNo = TableManager.instance.GetRandomCompleteMissionInfo().MissionNo;

            userData.dailyMissionInfo.day = currentDay;
            userData.dailyMissionInfo.completeMissionState = (int)DailyMissionState.DAILY_MISSION_STATE_NOT_COMPLETE;

            Save();
            return true;
        }

        return false;
    }

	/// <summary>
	/// 데일리미션 기록 갱신
	/// </summary>
	/// <param name="missionType"></param>
	/// <param name="record"></param>
	public void UpdateDailyMissionRecord(DailyMissionType missionType, int record)
	{
        if (userData.dailyMissionInfo == null)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if(userData.dailyMissionInfo.missionInfo[i].MissionType == missionType)
            {
                userData.dailyMissionInfo.missionInfo[i].MissionRecord += record;
            }
        }

        Save();
	}

    /// <summary>
    /// False when missions are absent, never dated, or the completion reward is already taken.
    /// Otherwise true if any unfinished mission has met its SuccessCondition, or if all three are
    /// finished: missions at 5/5 unfinished, 2/10 and finished give true from the first slot.
    /// </summary>
    public bool IsClaimEnableMission()
    {
        if (userData.dailyMissionInfo == null)
            return false;

        if (userData.dailyMissionInfo.day == 0)
            return false;

		if (userData.dailyMissionInfo.completeMissionState == (int)DailyMissionState.DAILY_MISSION_STATE_COMPLETE)
			return false;

		int finishCount = 0;
		for (int i = 0; i < 3; i++)
        {
            // 미션 정보
            TableDailyMissionInfo dailyMissionInfo = TableManager.instance.DailyStepMissionList[userData.dailyMissionInfo.missionInfo[i].MissionNo];
			if(userData.dailyMissionInfo.missionInfo[i].State == (int)DailyMissionState.DAILY_MISSION_STATE_COMPLETE)
			{
                // 완료
                finishCount += 1;
			}
			else if(userData.dailyMissionInfo.missionInfo[i].State == (int)DailyMissionState.DAILY_MISSION_STATE_NOT_COMPLETE &&
				userData.dailyMissionInfo.missionInfo[i].MissionRecord >= dailyMissionInfo.SuccessCondition)
			{
				return true;
			}
		}


        if (finishCount == 3)
            return true;

        return false;
    }

    /// <summary>
    /// missionIdx must be 0 to 2, and daily missions must already exist.
    /// </summary>
    public void finishStepMission(int missionIdx)
    {
        userData.dailyMissionInfo.missionInfo[missionIdx].State = (int)DailyMissionState.DAILY_MISSION_STATE_COMPLETE;

        Save();
    }

    public void finishCompletMission()
    {
        userData.dailyMissionInfo.completeMissionState = (int)DailyMissionState.DAILY_MISSION_STATE_COMPLETE;
        Save();
    }

    public bool IsFinishCompletMission()
    {
        return userData.dailyMissionInfo.completeMissionState == (int)DailyMissionState.DAILY_MISSION_STATE_COMPLETE;
    }


	#endregion

    #region 상점 카드
    /// <summary>
    /// Discards the current cards, gathers category 2 products tied to things the player owns, then
    /// deals up to GetCardSlotAmount distinct cards by removing each pick. With 5 eligible and 3
    /// slots, 3 cards are dealt; with 2 eligible, only 2. Weapon cards are matched by looking up a
    /// character whose number equals the product's Item.
    /// </summary>
    public void SetShopCardList()
	{
        userData.shopCardList.Clear();
        List<int> cardCodeList = new List<int>();
        foreach (KeyValuePair<int, TableChestShopInfo> iter in TableManager.instance.ChestShopProductList)
        {
            // 카테고리로우이고 자신이 소유중인 아이템만 획득할 수 있음
            if(iter.Value.Category == 2)
            {
                if (iter.Value.ItemType == GameObjectType.character)
                {
                    if (GetCharacterInfo(iter.Value.Item) != null)
                    {
                        cardCodeList.Add(iter.Value.ProductNo);
                    }
                }
                else if (iter.Value.ItemType == GameObjectType.weapon)
                {
                    if (GetCharacterInfo(iter.Value.Item) != null)
                    {
                        cardCodeList.Add(iter.Value.ProductNo);
                    }
                }
                else if (iter.Value.ItemType == GameObjectType.skill)
                {
                    if (GetSkillInfo(iter.Value.Item) != null)
                    {
                        cardCodeList.Add(iter.Value.ProductNo);
                    }
                }
            }
        }

        for (int i = 0; i < GameConfig.instance.GetCardSlotAmount; i++)
        {
            if (cardCodeList.Count == 0)
                break;

            int rand = Random.Range(0, cardCodeList.Count);
            UserShopCardInfo info = new UserShopCardInfo();
            info.cardNo = cardCodeList[rand];
            info.state = (int)ProductState.PRODUCT_STATE_NOT_BUY;
            userData.shopCardList.Add(info);
            cardCodeList.RemoveAt(rand);
        }
        userData.shopCardRefreshTime = TimeManager.instance.GetCurrentTime();
        Save();
    }

    /// <summary>
    /// Returns the live list, so edits by callers change the saved data at the next Save.
    /// </summary>
    public List<UserShopCardInfo> GetShopCardList()
	{
        return userData.shopCardList;
	}

    public void SetShopCardState(int cardNo, int state)
    {
        for (int i = 0; i < userData.shopCardList.Count; i++)
        {
            if(userData.shopCardList[i].cardNo == cardNo)
            {
                userData.shopCardList[i].state = state;
                Save();
                break;
            }
        }
    }

    /// <summary>
    /// Returns 0 when the card is not in the current list.
    /// </summary>
    public int GetShopCardState(int cardNo)
    {
        for (int i = 0; i < userData.shopCardList.Count; i++)
        {
            if (userData.shopCardList[i].cardNo == cardNo)
            {
                return userData.shopCardList[i].state;
            }
        }

        return 0;
    }
    #endregion

    #region 테스트용 정보 세이브
    /// <summary>
    /// Appends nine characters and ten skills to whatever is loaded, without saving or checking for
    /// duplicates; every character gets skill01 = 2. After a normal Load, characters 1 and 2 exist
    /// twice, and lookups return the first copy.
    /// </summary>
    public void TestLoad()
    {
        for (int i = 0; i < 9; i++)
        {
            UserCharacterInfo first = new UserCharacterInfo();
            first.characterNo = i + 1;
            first.lv = 1;
            first.weaponLv = 1;
            first.skill01 = 1 + 1;
            first.skill02 = 0;
            first.amount = 10;
            userData.characterList.Add(first);
        }


        for (int i = 0; i < 10; i++)
        {
            UserSkillInfo skillInfo = new UserSkillInfo();
            skillInfo.skillNo = i + 1;
            skillInfo.lv = 1;
            skillInfo.amount = 1;
            userData.skillList.Add(skillInfo);
        }
    }
	#endregion

    #region 데이터 삭제
    /// <summary>
    /// Clears only the stored strings; the in-memory records stay as they are until the next Load,
    /// which then sees empty strings and rebuilds defaults.
    /// </summary>
    public void ResetData()
	{
        PlayerPrefs.SetString("NinjaBattleUserData", "");
        PlayerPrefs.SetString("EtcUserInfo", "");
    }

	#endregion

	#region Achievement 래코드를 기록, 게임의 상황에 따라서 업적이 있을 경우 업적을 Unlock한다.
	/// <summary>
	/// Counter types accumulate the given amount and save; level types take record as the new
	/// maximum and do not save. An achievement unlocks only when a table Record equals the result
	/// exactly: openChestCount 9 plus 1 hits a threshold of 10, but 9 plus 2 skips it.
	/// </summary>
	public void UpdateAchievementRecord(AchieveType type, int record)
    {
        int currentRecord = 0;
		if (type == AchieveType.OpenChest)
		{
			currentRecord = userData.achieveRecord.openChestCount += record;
			Save();
		}
		else if (type == AchieveType.DoBattle)
		{
			currentRecord = userData.achieveRecord.doBattleCount += record;
			Save();
		}
		else if (type == AchieveType.Upgrade)
		{
			currentRecord = userData.achieveRecord.upgradeCount += record;
			Save();
		}
		else if (type == AchieveType.HitEnemy)
		{
			currentRecord = userData.achieveRecord.hitEnemyCount += record;
			Save();
		}
		else if (type == AchieveType.BattleWin)
		{
			currentRecord = userData.achieveRecord.battleWinCount += record;
			Save();
		}
		else if (type == AchieveType.GetHPItem)
		{
			currentRecord = userData.achieveRecord.getHPItemCount += record;
			Save();
		}
		else if (type == AchieveType.CharacterLv)
		{
            currentRecord = record;
        }
        else if (type == AchieveType.WeaponLv)
        {
            currentRecord = record;
        }
        else if (type == AchieveType.SkillLv)
        {
            currentRecord = record;
        }

        // Only the first table entry with a matching Record is unlocked on each call.
        List<TableAchievement>achievementInfo = TableManager.instance.AchievementList[type];
		if (achievementInfo != null)
		{
            for (int i = 0; i < achievementInfo.Count; i++)
            {
                if(achievementInfo[i].Record == currentRecord)
                {
                    MonoBehaviourSingleton<GooglePlayGame>.instance.SetAchievemntGame(achievementInfo[i].GoogleKey);
                    break;
				}
			}
		}
	}

	/// <summary>
	/// Level types return the in-memory caches, not stored counters, so they reflect the data only
	/// after Load has run.
	/// </summary>
	public int GetAchieveRecord(AchieveType type)
	{
		if (type == AchieveType.OpenChest)
		{
			return userData.achieveRecord.openChestCount;
		}
		else if (type == AchieveType.DoBattle)
		{
			return userData.achieveRecord.doBattleCount;
		}
		else if (type == AchieveType.Upgrade)
		{
			return userData.achieveRecord.upgradeCount;
		}
		else if (type == AchieveType.HitEnemy)
		{
			return userData.achieveRecord.hitEnemyCount;
		}
		else if (type == AchieveType.BattleWin)
		{
			return userData.achieveRecord.battleWinCount;
		}
		else if (type == AchieveType.GetHPItem)
		{
			return userData.achieveRecord.getHPItemCount;
		}
		else if (type == AchieveType.CharacterLv)
		{
			return maxCharacterLv;
		}
		else if (type == AchieveType.WeaponLv)
		{
			return maxWeaponLv;
		}
		else if (type == AchieveType.SkillLv)
		{
			return maxSkillLv;
		}

		return 0;
	}
	#endregion

	#region Etc 설정 정보 관련 Functions
    public int GetSoundState()
    {
        return userEtcInfo.soundState;
    }

    public void SetSoundState(int state)
    {
        userEtcInfo.soundState = state;
        SaveEtcInfo();
    }

	public int GetNotificationState()
	{
		return userEtcInfo.notificationState;
	}

	public void SetNotificationState(int state)
	{
		userEtcInfo.notificationState = state;
		SaveEtcInfo();
	}

	public LanguageType GetLanguageType()
	{
		return (LanguageType)userEtcInfo.languageType;
	}

	public void SetLanguageState(LanguageType languageType)
	{
		userEtcInfo.languageType = (int)languageType;
		SaveEtcInfo();
	}

    public int GetReviewState()
    {
        return userEtcInfo.reviewState;
    }

    public void SetReviewState(int state)
    {
        userEtcInfo.reviewState = state;
        SaveEtcInfo();
    }

    public int GetGameRunCount()
	{
        return userEtcInfo.gameRunCount;
	}

    public int GetBuyRemoveAdsState()
    {
        return userEtcInfo.buyRemoveAds;
    }

    public void SetBuyRemoveAdsState(int state)
    {
        userEtcInfo.buyRemoveAds = state;
        SaveEtcInfo();
    }

    /// <summary>
    /// Allows exactly one change: true only while the count is 0. SetNickName does not raise the
    /// count, so callers must call UpdateChangeNickName themselves.
    /// </summary>
    public bool ChangeNickNameEnable()
	{
		if(userEtcInfo.changeNickNameCount == 0)
        {
			return true;
        }

		return false;
    }

    public void UpdateChangeNickName()
    {
        userEtcInfo.changeNickNameCount += 1;
        SaveEtcInfo();
    }
    #endregion

    #region 세계 여행(월드투어) 정보
    public int GetCurrentWorldTourRoundNo()
	{
		return userData.currentWorldTourRoundNo;
    }
	public void SetCurrentWorldTourRoundNo(int roundNo)
	{
		userData.currentWorldTourRoundNo = roundNo;
		Save();
	}
    #endregion

    #region Device Code <--> Cloud sync(Firebase) 관련 기능
    /// <summary>
    /// Device Code Save to Cloud : 타 디바이스로 갈아탈 때 사용됨
    /// </summary>
    public string GetUserInfoSaveData()
	{
        string jsonData = JsonUtility.ToJson(userData);
        string keyString = "CLOUD_DATA_KEY_PLACEHOLDER_32CHR";
        //keyString을 이용해 AES256방식으로 암호화 한다
        return AES256Cipher.AES_encrypt(jsonData, keyString);
    }

	/// <summary>
	/// Device Code Load from Cloud : 타 디바이스로 갈아탈 때 사용됨
	/// </summary>
	public void SetUserInfoSaveData(string data)
	{
        string keyString = "CLOUD_DATA_KEY_PLACEHOLDER_32CHR";
        //keyString을 이용한 AES256으로 복호화 한다
        string decryptedStr = AES256Cipher.AES_decrypt(data, keyString);

        userData = JsonUtility.FromJson<UserData>(decryptedStr);
        Save();
    }
    #endregion
}
