/*
 * Per-level weapon data: damage, upgrade amount and price, with Name and Desc held as integers.
 */
using UnityEngine;


public class TableWeaponInfo : object
{
    public int WeaponNo;
    public int Lv;
    public int Name;
    public int Damage;
    public string UI;
    public int UpgradeAmount;
    public ItemPriceType PriceType;
    public int Price;
    public int Desc;
    public int UpgradeDesc;
}
