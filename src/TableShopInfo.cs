/*
 * Shop product with Google and Apple product codes; unlike the other tables, ItemType here is a
 * plain int.
 */
using UnityEngine;


public class TableShopInfo : object
{
    public int ProductNo;
    public int ProductCategory;
    public string ProductCodeGoogle;
    public string ProductCodeApple;
    public int Price;
    public int ItemType;
    public int Amount;
    public int BonusAmount;
    public string Goods;
    public int Name;
    public int Desc;
}
