/*
 * One possible chest item with its amount and Prob weight, grouped by ChestNo.
 */
using UnityEngine;


public class TableChestInfo : object
{
    public int ChestNo;
    public GameObjectType ItemType;
    public int Item;
    public int Amount;
    public int Prob;
    public string Goods;
    public int Desc;
}
