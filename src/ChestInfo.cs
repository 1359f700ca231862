/*
 * Plain data for a chest roll: FindChestResult gathers FindChestInfo entries in chestList,
 * together with a findIndex and a GameObject; neither class has behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindChestInfo
{
    public GameObjectType ItemType;
    public int Item;
    public int Amount;
    public int probSum;
    public int currentAmount;
    public bool isNewAccuire;
    public string goods;
    public int getAmount;
}

public class FindChestResult
{
    public List<FindChestInfo> chestList = new List<FindChestInfo>();
    public int findIndex;
    public GameObject goods;
}
