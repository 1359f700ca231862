/*
 * AI settings per character and AI level: an ActionCheckTerm, x and y attack distance ranges, and
 * direction and distance check values.
 */
using UnityEngine;
public class TableCharacterEnemyInfo : object
{
    public int No;
    public int AILv;
    public float ActionCheckTerm;
    public float AttackDistanceMinX;
    public float AttackDistanceMaxX;
    public float AttackDistanceMinY;
    public float AttackDistanceMaxY;
    public int DirectionCheck;
    public int DistanceCheck;
}
