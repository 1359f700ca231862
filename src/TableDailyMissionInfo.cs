/*
 * Daily mission data: mission type, target and success condition, plus an item type, item and
 * amount.
 */
using UnityEngine;


public class TableDailyMissionInfo : object
{
    public int MissionNo;
    public int Category;
    public int Desc;
    public DailyMissionType MissionType;
    public int MissionTarget;
    public int SuccessCondition;
    public GameObjectType ItemType;
    public int Item;
    public int Amount;
    public string Goods;
}
