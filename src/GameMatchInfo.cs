/*
 * Match setup data: the game mode, red and blue lists of per-character levels for character,
 * weapon, skill and AI, plus win count, selected round, stage number and the AIEnmey flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayCharacterInfo
{
    public int characterNo;
    public int lv;
    public int weaponNo;
    public int weaponLv;
    public int skillNo;
    public int skillLv;
    public int aiLv;
}

public class GameMatchInfo
{
    public GameManager.GameMode gameMode;

    public List<GamePlayCharacterInfo> characterListRed = new List<GamePlayCharacterInfo>();
    public List<GamePlayCharacterInfo> characterListBlue = new List<GamePlayCharacterInfo>();

    public int winCount;

    public bool AIEnmey;
    public int selectRound;
    public int stageNo;
}
