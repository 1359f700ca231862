/*
 * Declares plain data classes for a player's stored state, with UserData as the root holding
 * profile fields, currency lists, owned characters, skills and chests, shop cards, daily missions,
 * achievement counters and several refresh times. Every class is marked [Serializable] and exposes
 * only public fields, so a field-based serializer can write and read the whole tree. Flags and
 * settings such as sound, notifications and tutorial progress are kept as ints or bools rather
 * than richer types.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserBasicInfo
{
    public int gem;
    public int gold;
}

[Serializable]
public class UserCharacterInfo
{
    public int characterNo;
    public int lv;
    public int skill01;
    public int skill02;
    public int amount;
    public int weaponLv;
    public int weaponAmount;
}

[Serializable]
public class UserSkillInfo
{
    public int skillNo;
    public int lv;
    public int amount;
}

[Serializable]
public class UserRotateAdInfo
{
    public int rewardNo;
    public int startTime;
}

[Serializable]
public class UserMissionRecord
{
    public int MissionNo;
    public DailyMissionType MissionType;
    public int MissionTarget;
    public int MissionRecord;
    public int State;
}

[Serializable]
public class UserDailyMissionInfo
{
    public int day;
    public int completeMissionNo;
    public int completeMissionState;
    public UserMissionRecord[] missionInfo;
}

[Serializable]
public class UserChestInfo
{
    public int chestNo;
    public int amount;
}

[Serializable]
public class UserShopCardInfo
{
    public int cardNo;
    public int state;
}

[Serializable]
public class UserAchieveRecord
{
    public int openChestCount;
    public int doBattleCount;
    public int upgradeCount;
    public int hitEnemyCount;
    public int battleWinCount;
    public int getHPItemCount;
}

[Serializable]
public class UserEtcInfo
{
    public int soundState;
    public int notificationState;
    public int languageType;
    public int reviewState;
    public int gameRunCount;
    public int buyRemoveAds;
    public int changeNickNameCount;
}

[Serializable]
public class UserDataInt
{
    public int value;
    public int randValue;
}

[Serializable]
public class UserData
{
    /// <summary>
    /// Field initializers give a newly constructed save an empty key, a default nickname, level 1
    /// and empty lists instead of null ones.
    /// </summary>
    public string UserKey = "";
    public string nickName = "玩家";
    public int lv = 1;
    /// <summary>
    /// Gold and gem are held as lists of UserDataInt here, not as the single ints used by
    /// UserBasicInfo.
    /// </summary>
    public List<UserDataInt> goldList = new List<UserDataInt>();
    public List<UserDataInt> gemList = new List<UserDataInt>();

    /// <summary>
    /// Unlike the lists, these nested records have no initializer, so they are null on a plainly
    /// constructed UserData until assigned.
    /// </summary>
    public UserRotateAdInfo rotateAdInfo;
    public List<UserCharacterInfo> characterList = new List<UserCharacterInfo>();
    public List<UserSkillInfo> skillList = new List<UserSkillInfo>();

    public List<UserChestInfo> chestList = new List<UserChestInfo>();
    public List<UserShopCardInfo> shopCardList = new List<UserShopCardInfo>();
    public UserDailyMissionInfo dailyMissionInfo;

    public int shopChestRefreshTime;
    public int shopCardRefreshTime;

    public int openFreeChestState;
    public int tagMatchRefreshTime;
    public UserAchieveRecord achieveRecord;

    /// <summary>
    /// World tour rounds start counting at 1.
    /// </summary>
    public int currentWorldTourRoundNo = 1;
    public bool tutorialFinish;
    
}
