/*
 * Chest shop product with two price options, each made of a price type, a price and an amount;
 * Name and Desc are integers.
 */
using UnityEngine;


public class TableChestShopInfo : object
{
    public int ProductNo;
    public int Category;
    public GameObjectType ItemType;
    public int Item;
    public ItemPriceType PriceType1;
    public int Price1;
    public int Amount1;
    public ItemPriceType PriceType2;
    public int Price2;
    public int Amount2;
    public string Goods;
    public int Name;
    public int Desc;
}
