/*
 * World tour data: each TableWorldTourInfo describes a round with its location, reward, card
 * rewards with a separate set for retries, and a stage number. Its EnemyInfo array holds
 * TableWorldTourEnemyInfo entries giving each enemy's character, weapon, skill and AI levels.
 */
using UnityEngine;

public class TableWorldTourEnemyInfo : object
{
    public int CharacterNo;
    public int CharacterLv;
    public int CharacterWeaponLv;
    public int CharacterSkillType;
    public int CharacterSkillLv;
    public int CharacterAILv;
}


public class TableWorldTourInfo : object
{
    
    public int RoundNo;
    public int RoundName;
    public int Location;
    public int LocationName;
    public int RoundType;
    public GameObjectType RewardType;
    public int RewardAmount;
    public int RewardChestNo;
    public int RewardChestAmount;
    public int RewardCardType;
    public int RewardCardNo;
    public int RewardCardAmount;
    public int RewardCardTypeRetry;
    public int RewardCardNoRetry;
    public int RewardCardAmountRetry;
    public string RewardGoods;
    public int StageNo;
    /// <summary>
    /// One entry per enemy; the class sets no default, so the array stays null until assigned.
    /// </summary>
    public TableWorldTourEnemyInfo[] EnemyInfo;
   
}
