/*
 * Data pairing a level with a character level and a weapon level.
 */
using UnityEngine;

public class TableAllocEnemyLv : object
{
    public int Lv;
    public int CharacterLv;
    public int WeaponLv;
}
