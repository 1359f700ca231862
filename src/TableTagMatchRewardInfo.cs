/*
 * Tag match reward per type: gold plus a chest number and a chest amount.
 */
using UnityEngine;


public class TableTagMatchRewardInfo : object
{
    public int TagMatchType;
    public int Name;
    public string Goods;
    public int RewardGold;
    public int RewardChestNo;
    public int RewardChestAmount;
}
