/*
 * Skill AI settings per skill and AI level, with x and y skill distance ranges and direction and
 * distance checks.
 */
using UnityEngine;
public class TableSkillEnemyInfo : object
{
    public int No;
    public int AILv;
    public float ActionCheckTerm;
    public float SkillDistanceMinX;
    public float SkillDistanceMaxX;
    public float SkillDistanceMinY;
    public float SkillDistanceMaxY;
    public int Direction;
    public int DistanceCheck;
}
