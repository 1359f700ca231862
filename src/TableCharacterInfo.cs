using UnityEngine;


/// <summary>
/// Character data with price; Name is held as an int, while UI, Sound and Desc are strings.
/// </summary>
public class TableCharacterInfo : object
{
    public int No;
    public int Name;
    public int WeaponNo;
    public string UI;
    public string Sound;
    public string Desc;
    public ItemPriceType PriceType;
    public int Price;
}
