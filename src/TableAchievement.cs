/*
 * Achievement data: an AchieveType, a Record value, and separate Google and Apple keys.
 */
using UnityEngine;


public class TableAchievement : object
{
    public AchieveType AchieveType;
    public int Record;
    public string GoogleKey;
    public string AppleKey;
}
