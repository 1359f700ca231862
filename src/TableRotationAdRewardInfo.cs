/*
 * Rotating ad reward entry: item type, item, amount and a WaitTime.
 */
using UnityEngine;

public class TableRotationAdRewardInfo : object
{
    public int RewardNo ;
    public GameObjectType ItemType ;
    public int Item ;
    public int Amount ;
    public int WaitTime ;
    public string Goods;
}
