/*
 * Per-level skill data: upgrade amount, price type and price, with Name, Desc and UpgradeDesc held
 * as integers.
 */
using UnityEngine;


public class TableSkillInfo : object
{
    public int SkillNo;
    public int Lv;
    public int Name;
    public string UI;
    public int UpgradeAmount;
    public ItemPriceType PriceType;
    public int Price;
    public int Desc;
    public int UpgradeDesc;
}
