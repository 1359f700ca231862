/*
 * Holds inspector-tuned game settings and exposes them through read-only getters. Reward tables
 * are looked up by game mode and by win or loss. Rank scores are stored per GameModeDetail, and a
 * tag match is mapped onto its detail entry by player count. SetRankScore and the RankingMaxPage
 * and IsUseGifShare setters change values in memory at runtime.
 */
using UnityEngine;

public class GameConfig : MonoBehaviourSingleton<GameConfig>
{
    /// <summary>
    /// One entry per game mode is expected; GetRewardInfo returns the first entry whose gameMode
    /// matches.
    /// </summary>
    [System.Serializable]
    public class GameRewardInfo
    {
        public GameManager.GameMode gameMode;
        public int rewardGold;
        public int chestNo;
        public int chestAmount;
        public GameObject chestGoods;
    }
    [SerializeField]
    private GameRewardInfo[] GameBasicRewardInfoWin;
    
    [SerializeField]
    private GameRewardInfo[] GameBasicRewardInfoLose;
   

    [SerializeField]
    private int ChestRefreshTime;

    [SerializeField]
    private int CardRefreshTime;
    [SerializeField]
    private int CardSlotAmount;

    /// <summary>
    /// The 300 applies only when no serialized value overrides it in the inspector.
    /// </summary>
    [SerializeField]
    private int TagMatchRefreshTime = 300;



    public int GetChestRefreshTime
    {
        get
        {
            return ChestRefreshTime;
        }
    }
    public int GetCardRefreshTime
    {
        get
        {
            return CardRefreshTime;
        }
    }
    public int GetCardSlotAmount
    {
        get
        {
            return CardSlotAmount;
        }
    }
    public int GetTagMatchRefreshTime
    {
        get
        {
            return TagMatchRefreshTime;
        }
    }

    // 튜토 코인 보상양
    [SerializeField]
    private int TutorialRewardGold;

    // 튜토 젬 보상양
    [SerializeField]
    private int TutorialRewardGem;

    [SerializeField]
    private int EnemySkillSelectProb;

    [SerializeField]
    private int ReviveNeedGem;

    /// <summary>
    /// Keyed by GameModeDetail, which the lookups compare as an integer against either the game
    /// mode or the tag-match player count.
    /// </summary>
    [System.Serializable]
    public class GameRankScoreInfo
    {
        public GameModeDetail gameMode;
        public int score;
    }

    [SerializeField]
    private GameRankScoreInfo[] RankScoreInfo;

    /// <summary>
    /// Defaults to 2 and can be changed at runtime through RankingMaxPage.
    /// </summary>
    [SerializeField]
    private int MaxRankPage = 2;

    public int GetTutorialRewardGold
    {
        get
        {
            return TutorialRewardGold;
        }
    }
    public int GetTutorialRewardGem
    {
        get
        {
            return TutorialRewardGem;
        }
    }
    public int GetEnemySkillSelectProb
    {
        get
        {
            return EnemySkillSelectProb;
        }
    }
    public int GetReviveNeedGem
    {
        get
        {
            return ReviveNeedGem;
        }
    }

    // 게임 모드, 승리 여부로 정보 가져오기
    public GameRewardInfo GetRewardInfo(GameManager.GameMode gameMode, bool win)
    {
        GameRewardInfo[] infoList = null;
        
        if (win == true)
        {
            infoList = GameBasicRewardInfoWin;
        }
        else
        {
            infoList = GameBasicRewardInfoLose;
        }

        // The scan is linear and stops at the first match.
        for(int i = 0; i < infoList.Length; ++i)
        {
            if(infoList[i].gameMode == gameMode)
            {
                return infoList[i];
            }
        }

        // Callers must handle null when the chosen table has no entry for the mode.
        return null;
    }

    // 전적 저장 및 불러오기
    public int GetRankScore(GameManager.GameMode gameMode, int playerCount)
    {
        for (int i = 0; i < RankScoreInfo.Length; ++i)
        {
            // For a tag match the entry is chosen by player count: with playerCount 2, the entry
            // whose detail value is 3 is used. For other modes the detail value must equal the
            // GameMode value.
            if (gameMode == GameManager.GameMode.Mode_TagMatch)
            {
                if (((int)RankScoreInfo[i].gameMode) == playerCount + 1)
                {
                    return RankScoreInfo[i].score;
                }
            }
            else
            {
                if (((int)RankScoreInfo[i].gameMode) == (int)gameMode)
                {
                    return RankScoreInfo[i].score;
                }
            }
        }
        
        // Zero is returned when nothing matches and cannot be told apart from a stored score of
        // zero.
        return 0;
    }

    /// <summary>
    /// Uses the same matching as GetRankScore and updates only the first match, in memory. If
    /// nothing matches, nothing changes and no error is raised.
    /// </summary>
    public void SetRankScore(GameManager.GameMode gameMode, int playerCount, int score)
    {
        for (int i = 0; i < RankScoreInfo.Length; ++i)
        {
            if (gameMode == GameManager.GameMode.Mode_TagMatch)
            {
                if (((int)RankScoreInfo[i].gameMode) == playerCount + 1)
                {
                    RankScoreInfo[i].score = score;
                    break;
                }
            }
            else
            {
                if (((int)RankScoreInfo[i].gameMode) == (int)gameMode)
                {
                    RankScoreInfo[i].score = score;
                    break;
                }
            }
        }
    }

    // 최대 랭킹 페이지 수
    public int RankingMaxPage
    {
        get
        {
            return MaxRankPage;
        }
        set
        {
            MaxRankPage = value;
        }
    }

    [SerializeField]
    private bool UseGifShare = true;
    public bool IsUseGifShare
    {
        get
        {
            return UseGifShare;
        }
        set
        {
            UseGifShare = value;
        }
    }
}
