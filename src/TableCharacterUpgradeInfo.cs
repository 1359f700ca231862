/*
 * Per-level character upgrade data: UpgradeAmount, price type and price.
 */
using UnityEngine;


public class TableCharacterUpgradeInfo : object
{
    public int No;
    public int Lv;
    public int UpgradeAmount;
    public ItemPriceType PriceType;
    public int Price;
    public int UpgradeDesc;
}
