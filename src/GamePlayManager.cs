/*
 * Runs one match between a blue and a red PlayCharacter, from setup through the rounds to the
 * result popup. InitPlay must run first to store the match info and reset the scores. PlayStart
 * then counts down and switches gameState to play. A round ends when GameEnd is called, which
 * moves to next and runs StartNextGame, an optional revive popup, and PlayNextGame. PlayNextGame
 * either restarts the round through ResetGame or, once the mode's end condition holds, fills
 * gameResultInfo in SetGameResult and shows it in ShowGameResult. gameState gates Update,
 * AttackPlayer and AttackPlayerFinish, and createItemList holds the pooled items that are returned
 * whenever a round changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayManager : MonoBehaviourSingleton<GamePlayManager>
{
    /// <summary>
    /// Phases of a match: ready after InitPlay and during the countdown, play while fighting, next
    /// between GameEnd and the following round, and end once the match is decided.
    /// </summary>
    public enum GameState
    {
        ready = 0,
        play,
        next,
        end,
        exit
    }

    /// <summary>
    /// Side of a fighter; InitPlay sets up blue with the AI flag false, while red takes
    /// matchInfo.AIEnmey.
    /// </summary>
    public enum PlayerID
    {
        blue = 0,
        red,
    }

    [SerializeField]
    PlayCharacter PlayerBlue;

    [SerializeField]
    PlayCharacter PlayerRed;

    /// <summary>
    /// Passed to both characters' SetStart whenever a round begins, restarts or is revived.
    /// </summary>
    [SerializeField]
    float startSpeed;

    [SerializeField]
    Vector3 PlayerBluePos;

    [SerializeField]
    Vector3 PlayerRedPos;

    /// <summary>
    /// Gap in CurrentHPRatio between the two fighters at which one item is spawned per round; with
    /// the default 40, blue at 90 and red at 45 gives a gap of 45, which triggers a spawn.
    /// </summary>
    [SerializeField]
    float HPItemRatio = 40.0f;

    public GameObject ItemSpawnArea;
    public float ItemSpawnTime;
    public GameObject[] Items;
    /// <summary>
    /// Keeps Update from spawning more than one item per round; cleared by PlayStart, ResetGame and
    /// ReviveGame.
    /// </summary>
    private bool ItemDeployed = false;

    public AudioClip StartCountSND;

    public AudioSource MusicSND;

    public Color WeaponEnable;
    public Color WeaponDisable;

    /// <summary>
    /// Round wins, counted only in Battle and 1on1 modes and reset by InitPlay.
    /// </summary>
    int PlayerBlueScore = 0;
    int PlayerRedScore = 0;

    GameState gameState = GameState.ready;

    //승패여부 체크
    PlayerID defeatTeamSide = PlayerID.blue;

    /// <summary>
    /// Set by InitPlay; its character lists are indexed by each side's GetUseCharacterCount, so
    /// each side needs at least one entry.
    /// </summary>
    GameMatchInfo matchInfo;

    bool playTestMode = false;

    /// <summary>
    /// Number of revive popups shown in this match; StartNextGame stops offering them once it
    /// reaches 2.
    /// </summary>
    int reviveChangeCount = 0;

    /// <summary>
    /// The recording flag is set by StartNextGame and the other fields by SetGameResult, then the
    /// whole value is handed to the result popup.
    /// </summary>
    GameResultInfo gameResultInfo;

    bool showAdsFlag = false;
    /// <summary>
    /// Marks a round whose fight AttackPlayer may record; World Tour sets it from the start, Battle
    /// and 1on1 after the first reset, and Tag Match only when the losing side reaches its last
    /// character.
    /// </summary>
    bool lastGameRound = false;
    /// <summary>
    /// True while a recording started by AttackPlayer is running; each path that calls
    /// StopRecording clears it, so a started recording is stopped at most once.
    /// </summary>
    bool startRecording = false;

    //==============================================//
    public GameState GetCurrentGameState
    {
        get
        {
            return gameState;
        }
    }

    /// <summary>
    /// Time scale captured in Start and restored after the slow motion in LastDamageTimeStop.
    /// </summary>
    private float initTimeScale = 1.0f;
    //==============================================//

    public void SetPlayTestMode()
    {
        playTestMode = true;
    }

    public float GetInitTimeScale()
    {
        return initTimeScale;
    }

    private void Start()
    {
        // Captured here so the slow motion can restore whatever scale was active, not a fixed 1.
        initTimeScale = Time.timeScale;
    }

    void Update()
    {
        // Only the play state spawns items or drives the tutorial, so nothing happens during the
        // countdown or the pauses between rounds.
        if (GetCurrentGameState == GameState.play)
        {
            if (Mathf.Abs(PlayerBlue.CurrentHPRatio - PlayerRed.CurrentHPRatio) >= HPItemRatio)
            {
                if (ItemDeployed == false)
                {
                    ItemEnable();
                    ItemDeployed = true;
                }
            }

            if (MonoBehaviourSingleton<GameManager>.instance.IsTutorialState)
            {
                if(!MonoBehaviourSingleton<UIManager>.instance.GetUITutorialManager.IsAttackTutorialFinish())
                {
                    // While the attack tutorial is unfinished, StartBattle is called on every
                    // frame in which the fighters are strictly between 1 and 2 units apart, so it
                    // can run many frames in a row.
                    float dist = (PlayerBlue.transform.position - PlayerRed.transform.position).magnitude;

                    if(Mathf.Abs(dist)> 1f && Mathf.Abs(dist) < 2f)
                    {
                        MonoBehaviourSingleton<UIManager>.instance.GetUITutorialManager.StartBattle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Items spawned by ItemEnable in the current round; PlayNextGame and ReviveGame return each
    /// one to GameObjectPool and empty the list, so no item carries over.
    /// </summary>
    private List<GameObject> createItemList = new List<GameObject>();

    /// <summary>
    /// Sets up a new match without starting it; PlayStart must follow. The UI gets index 0 of each
    /// character list, so both lists must be non-empty.
    /// </summary>
    public void InitPlay(GameMatchInfo matchInfo)
    {
        this.matchInfo = matchInfo;
        reviveChangeCount = 0;

        PlayerBlueScore = 0;
        PlayerRedScore = 0;

        PlayerBlue.SetInitInfo(PlayerID.blue, matchInfo.characterListBlue,false, PlayerRed);
        PlayerRed.SetInitInfo(PlayerID.red, matchInfo.characterListRed,matchInfo.AIEnmey, PlayerBlue);
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.InitPlay(matchInfo.winCount, matchInfo.characterListBlue, matchInfo.characterListRed);

        var charInfo = matchInfo.characterListBlue[0];
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.blue, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);

        charInfo = matchInfo.characterListRed[0];
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.red, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);

        startRecording = false;
        lastGameRound = false;

        // World Tour picks its stage from matchInfo.stageNo and treats every round as recordable;
        // the other modes reset the stage instead.
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            MonoBehaviourSingleton<SC_StageManager>.instance.SelectStage(matchInfo.stageNo);
            lastGameRound = true;
        }
        else
        {
            MonoBehaviourSingleton<SC_StageManager>.instance.ResetGame();
        }

        MonoBehaviourSingleton<CameraController>.instance.ResetPosition();

        // Back to ready, so Update and the attack callbacks stay idle until the countdown ends.
        gameState = GameState.ready;

        if (MonoBehaviourSingleton<GameManager>.instance.IsTutorialState)
        {
            MonoBehaviourSingleton<GameManager>.instance.CreateUserKey(false);
        }
    }

    /// <summary>
    /// Places both fighters at their start positions and launches the countdown; gameState stays
    /// ready until WaitAndStart finishes, about 3.5 seconds of scaled time later.
    /// </summary>
    public void PlayStart()
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyGame();

        PlayerBlue.SetReady(PlayerBluePos, true);
        PlayerRed.SetReady(PlayerRedPos, true);
        ItemDeployed = false;

        StartCoroutine(WaitAndStart(3.0f));

        Debug.Log("ReadyToStart");
    }

    /// <summary>
    /// Shows the three count labels one second apart, then a fourth label for half a second,
    /// playing StartCountSND with each one; only after the label is cleared do gameState become
    /// play and the fighters and stage start.
    /// </summary>
    IEnumerator WaitAndStart( float waitTime )
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetStartCount("3");
        gameObject.GetComponent<AudioSource>().PlayOneShot(StartCountSND);
        yield return new WaitForSeconds(1.0f);
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetStartCount("2");
        gameObject.GetComponent<AudioSource>().PlayOneShot(StartCountSND);
        yield return new WaitForSeconds(1.0f);
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetStartCount("1");
        gameObject.GetComponent<AudioSource>().PlayOneShot(StartCountSND);
        yield return new WaitForSeconds(1.0f);
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetStartCount("战斗");
        gameObject.GetComponent<AudioSource>().PlayOneShot(StartCountSND);
        yield return new WaitForSeconds(0.5f);
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetStartCount("");

        gameState = GameState.play;

        // The characters start only after gameState is play, so Update and AttackPlayer are live
        // from their first move.
        PlayerBlue.SetStart(startSpeed);
        PlayerRed.SetStart(startSpeed);
        MonoBehaviourSingleton<SC_StageManager>.instance.StartGame();
        Debug.Log("start");
    }

    /// <summary>
    /// Starts the next round immediately, with no countdown, unlike PlayStart; PlayNextGame calls
    /// it after the items have been returned.
    /// </summary>
    void ResetGame()
    {
        gameState = GameState.play;
        ItemDeployed = false;

        // In Tag Match only the losing side, whose next character comes in, gets true as the
        // second SetReady argument; the winner gets false.
        if ( MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {
            if (defeatTeamSide == PlayerID.blue)
            {
                PlayerBlue.SetReady(PlayerBluePos, true);
                PlayerRed.SetReady(PlayerRedPos, false);
            }
            else
            {
                PlayerBlue.SetReady(PlayerBluePos, false);
                PlayerRed.SetReady(PlayerRedPos, true);
            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            // World Tour skips the stage's ResetGame, so the stage chosen in InitPlay stays
            // selected.
            PlayerBlue.SetReady(PlayerBluePos, true);
            PlayerRed.SetReady(PlayerRedPos, true);
        }
        else
        {
            PlayerBlue.SetReady(PlayerBluePos, true);
            PlayerRed.SetReady(PlayerRedPos, true);
            // Battle, 1on1 and any other mode reset the stage each round.
            MonoBehaviourSingleton<SC_StageManager>.instance.ResetGame();
        }

        PlayerBlue.SetStart(startSpeed);
        PlayerRed.SetStart(startSpeed);
        MonoBehaviourSingleton<CameraController>.instance.ResetPosition();
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyGame();
        MonoBehaviourSingleton<SC_StageManager>.instance.StartGame();
        // Skill allocations are freed after the new round has started.
        MonoBehaviourSingleton<SkillManager>.instance.FreeAllocList();
    }

    /// <summary>
    /// Restarts the round that blue lost, with no score change and no next-character step; it is
    /// reached only through ContinueGame, and StartNextGame offers a revive only when blue lost.
    /// Blue gets true for SetReady and red false, and blue's HP is set through SetHP(0.75f).
    /// </summary>
    void ReviveGame()
    {
        gameState = GameState.play;
        ItemDeployed = false;
        // Items are returned here because this path skips PlayNextGame, which normally does it.
        for (int i = 0; i < createItemList.Count; i++)
        {
            MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(createItemList[i]);
        }
        createItemList.Clear();

        PlayerBlue.SetReady(PlayerBluePos, true);
        PlayerRed.SetReady(PlayerRedPos, false);

        PlayerBlue.SetHP(0.75f);

        PlayerBlue.SetStart(startSpeed);
        PlayerRed.SetStart(startSpeed);
        MonoBehaviourSingleton<CameraController>.instance.ResetPosition();
        MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyGame();
        MonoBehaviourSingleton<SC_StageManager>.instance.StartGame();
        MonoBehaviourSingleton<SkillManager>.instance.FreeAllocList();
    }

    /// <summary>
    /// Reports that a round was lost; calls made while in next or end are ignored, so a second
    /// report for the same round, or any report after the match is over, does nothing.
    /// </summary>
    public void GameEnd(PlayerID defeatPlayerID)
    {
        if (gameState == GameState.end)
            return;

        if (gameState == GameState.next)
            return;

        // Switching to next first stops Update's item spawning and makes AttackPlayer and
        // AttackPlayerFinish do nothing until the next round.
        gameState = GameState.next;
        defeatTeamSide = defeatPlayerID;

        StartCoroutine(StartNextGame());
    }

    /// <summary>
    /// Waits 0.4 s, stops any recording and notes that in gameResultInfo.recording, waits another
    /// 0.6 s, then chooses between the revive popup and PlayNextGame.
    /// </summary>
    IEnumerator StartNextGame()
    {
        yield return new WaitForSeconds(0.4f);

        // SetGameResult resets every other result field but not this one, so the value set here is
        // the one the popup receives.
        gameResultInfo.recording = false;

        if ( startRecording )
        {
            MonoBehaviourSingleton<MegacoolHighscore>.instance.StopRecording();
            startRecording = false;

            gameResultInfo.recording = true;
        }

        yield return new WaitForSeconds(0.6f);

        // 1on1 never offers a revive.
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            StartCoroutine(PlayNextGame());
            yield break;
        }

        // A revive is offered only when blue lost, fewer than two offers were made in this match,
        // and the network is reachable. The post-increment passes the count before raising it, so
        // the first popup gets 0 and the second gets 1; after that the count is 2 and later losses
        // go straight to PlayNextGame.
        if (defeatTeamSide == PlayerID.blue && reviveChangeCount < 2 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            showAdsFlag = false;
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.OpenPopupRevive(reviveChangeCount++, (int result) =>
            {
                ContinueGame(result);
            });
        }
        else
        {
            StartCoroutine(PlayNextGame());
        }
    }

    /// <summary>
    /// Callback for the revive popup: 1 revives blue through ReviveGame, and any other value is
    /// handled as a normal loss.
    /// </summary>
    void ContinueGame(int result)
    {
        if ( result == 1 )
        {
            //revive
            ReviveGame();
        }
        else
        {
            StartCoroutine(PlayNextGame());
        }
    }

    //==============================================//
    bool sendRank = true;
    /// <summary>
    /// Ranking request flags: SendRankingScore sets sendRank true and recvRank false, and its
    /// callback sets recvRank true. SetGameResult clears sendRank first, so a mode that sends no
    /// score, such as 1on1, skips the extra wait in PlayNextGame.
    /// </summary>
    bool recvRank = true;
    /// <summary>
    /// Applies a finished round to the match. Battle and 1on1 give the winner a point, while Tag
    /// Match and World Tour advance the loser to its next character. The match ends when a score
    /// equals matchInfo.winCount or the loser has no character left; for example, with winCount 2,
    /// blue winning two rounds gives PlayerBlueScore 2 and ends the match.
    /// </summary>
    IEnumerator PlayNextGame()
    {
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle ||
            MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            if (defeatTeamSide == PlayerID.blue)
            {
                PlayerRedScore++;
            }
            else if (defeatTeamSide == PlayerID.red)
            {
                PlayerBlueScore++;
            }

            // Each round adds exactly one point and InitPlay starts both scores at 0, so checking
            // for equality catches the winning round.
            if (PlayerBlueScore == matchInfo.winCount || PlayerRedScore == matchInfo.winCount)
            {
                gameState = GameState.end;
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.EndGame(defeatTeamSide, PlayerBlueScore, PlayerRedScore);
            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {
            bool restChar = true;
            if (defeatTeamSide == PlayerID.blue)
            {
                restChar = PlayerBlue.ReadyNextCharacter();
            }
            else if (defeatTeamSide == PlayerID.red)
            {
                restChar = PlayerRed.ReadyNextCharacter();
            }

            // ReadyNextCharacter returning false means the loser had no character left, which ends
            // the match.
            if (restChar==false)
            {
                gameState = GameState.end;
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.EndGame(defeatTeamSide, PlayerBlueScore, PlayerRedScore);
            }
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            bool restChar = true;
            if (defeatTeamSide == PlayerID.blue)
            {
                restChar = PlayerBlue.ReadyNextCharacter();
            }
            else if (defeatTeamSide == PlayerID.red)
            {
                restChar = PlayerRed.ReadyNextCharacter();
            }

            if (restChar == false)
            {
                gameState = GameState.end;
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.EndGame(defeatTeamSide, PlayerBlueScore, PlayerRedScore);
            }
        }

        // The next-round UI is updated in every mode, including when the match has just ended.
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyNextGame(defeatTeamSide, PlayerBlueScore, PlayerRedScore);
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyNextGame(defeatTeamSide, PlayerBlueScore, PlayerRedScore);
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyNextGame(defeatTeamSide);
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.ReadyNextGame(defeatTeamSide);
        }

        // The result is built before the 2 s pause, which gives the ranking request that time to
        // answer.
        if ( gameState == GameState.end )
        {
            SetGameResult();
        }

        yield return new WaitForSeconds(2.0f);

        // If a score was sent and no answer has come yet, one more 2 s wait is added; after that
        // the result is shown whether or not the answer arrived, so rankData may still be false.
        if ( gameState == GameState.end )
        {
            if( sendRank && !recvRank )
            {
                Debug.Log("Wait More===================================================");
                yield return new WaitForSeconds(2.0f);
            }
        }

        // Items are returned in both branches, before either the result or the next round.
        for ( int i = 0; i < createItemList.Count; i++)
        {
            MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem( createItemList[i] );
        }
        createItemList.Clear();


        if ( gameState == GameState.end )
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.DisableGameResult();

            ShowGameResult();
        }
        else
        {
            // ResetGame runs before the character UI updates below, which read
            // GetUseCharacterCount after ReadyNextCharacter has already moved the loser on.
            ResetGame();

            // In Battle and 1on1, every round after the first may be recorded.
            if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
            {
                lastGameRound = true;
            }
            else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
            {
                lastGameRound = true;
            }
            else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
            {
                if (defeatTeamSide == PlayerID.blue)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetNextPlayCharacter(PlayerID.blue, PlayerBlue.GetUseCharacterCount(), matchInfo.characterListBlue);
                    // Treats the loser as on its last character when its use count equals the
                    // total minus one; with 3 characters and a count of 2, 2 == 3 - 1 sets
                    // lastGameRound.
                    if( PlayerBlue.GetUseCharacterCount() == PlayerBlue.GetTotalCharacterCount() - 1)
                    {
                        lastGameRound = true;
                    }
                }
                else if (defeatTeamSide == PlayerID.red)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetNextPlayCharacter(PlayerID.red, PlayerRed.GetUseCharacterCount(), matchInfo.characterListRed);
                    if (PlayerRed.GetUseCharacterCount() == PlayerRed.GetTotalCharacterCount() - 1)
                    {
                        lastGameRound = true;
                    }
                }

                // Both sides are refreshed, though only one changed character, using each side's
                // count as an index into its list.
                var charInfo = matchInfo.characterListBlue[PlayerBlue.GetUseCharacterCount()];
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.blue, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);

                charInfo = matchInfo.characterListRed[PlayerRed.GetUseCharacterCount()];
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.red, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);
            }
            else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
            {
                if (defeatTeamSide == PlayerID.blue)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetNextPlayCharacter(PlayerID.blue, PlayerBlue.GetUseCharacterCount(), matchInfo.characterListBlue);
                }
                else if (defeatTeamSide == PlayerID.red)
                {
                    MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetNextPlayCharacter(PlayerID.red, PlayerRed.GetUseCharacterCount(), matchInfo.characterListRed);
                }

                var charInfo = matchInfo.characterListBlue[PlayerBlue.GetUseCharacterCount()];
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.blue, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);

                charInfo = matchInfo.characterListRed[PlayerRed.GetUseCharacterCount()];
                MonoBehaviourSingleton<UIManager>.instance.GetPlayUI.SetCharacterInfo(PlayerID.red, charInfo.characterNo, charInfo.lv, charInfo.weaponNo, charInfo.weaponLv, charInfo.skillNo, charInfo.skillLv);
            }


            // A recording started during this round is stopped before the next fight.
            if (startRecording)
            {
                MonoBehaviourSingleton<MegacoolHighscore>.instance.StopRecording();
                startRecording = false;
            }
        }
    }

    /// <summary>
    /// Clears both characters, frees skill allocations and stops any running recording; it changes
    /// neither gameState nor the scores.
    /// </summary>
    public void GameEndClear()
    {
        PlayerBlue.Clear();
        PlayerRed.Clear();

        MonoBehaviourSingleton<SkillManager>.instance.FreeAllocList();

        if ( startRecording )
        {
            MonoBehaviourSingleton<MegacoolHighscore>.instance.StopRecording();
            startRecording = false;
        }
    }

    /// <summary>
    /// Builds gameResultInfo for the finished match and grants rewards through UserDataManager.
    /// Result codes set here: Battle uses 1 for a blue win and 0 for a loss, 1on1 always uses 1,
    /// and Tag Match and World Tour use 2 for a win and 3 for a loss, with World Tour using 1 for a
    /// replayed round.
    /// </summary>
    void SetGameResult()
    {
        // Blue wins unless blue was the defeated side.
        PlayerID winPlayerID = PlayerID.blue;

        if ( defeatTeamSide == PlayerID.blue )
            winPlayerID = PlayerID.red;

        // Cleared so that only a SendRankingScore call below makes PlayNextGame wait for a ranking
        // reply.
        sendRank = false;
        gameResultInfo.result = 0;
        gameResultInfo.rewardType = RewardType.gold;
        gameResultInfo.rewardAmount = 0;
        gameResultInfo.chestGoods = null;
        gameResultInfo.chestNo = 0;
        gameResultInfo.chestAmount = 0;
        gameResultInfo.cardType = 0;
        gameResultInfo.cardNo = 0;
        gameResultInfo.cardAmount = 0;
        gameResultInfo.currentAmount = 0;
        gameResultInfo.newCardAccuire = false;
        // The character shown in the result is blue's current entry, indexed by its use count.
        gameResultInfo.characterNo = matchInfo.characterListBlue[PlayerBlue.GetUseCharacterCount()].characterNo;
        gameResultInfo.rankData = false;
        gameResultInfo.rankScore = 0;

        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
        {
            if ( winPlayerID == PlayerID.blue )
            {
                gameResultInfo.result = 1;
                MonoBehaviourSingleton<GameManager>.instance.SetPlayWin = true;
                SendRankingScore(true);
            }
            else
            {
                SendRankingScore(false);
            }

            GameConfig.GameRewardInfo reward = MonoBehaviourSingleton<GameConfig>.instance.GetRewardInfo(MonoBehaviourSingleton<GameManager>.instance.GetGameMode(), winPlayerID == PlayerID.blue);
            gameResultInfo.rewardAmount = reward.rewardGold;
            gameResultInfo.chestGoods = reward.chestGoods.name;
            gameResultInfo.chestNo = reward.chestNo;
            gameResultInfo.chestAmount = reward.chestAmount;
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            // 1on1 takes the winning reward and marks a win whichever side lost.
            GameConfig.GameRewardInfo reward = MonoBehaviourSingleton<GameConfig>.instance.GetRewardInfo(MonoBehaviourSingleton<GameManager>.instance.GetGameMode(), true);
            gameResultInfo.rewardAmount = reward.rewardGold;
            gameResultInfo.chestGoods = reward.chestGoods.name;
            gameResultInfo.chestNo = reward.chestNo;
            gameResultInfo.chestAmount = reward.chestAmount;

            gameResultInfo.result = 1;
            MonoBehaviourSingleton<GameManager>.instance.SetPlayWin = true;
        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {
            if (winPlayerID == PlayerID.blue)
            {
                // The reward row is chosen by the number of characters in blue's list, so the
                // table needs an entry at that index; the chest is added to the user data right
                // here.
                TableTagMatchRewardInfo rewardInfo = MonoBehaviourSingleton<TableManager>.instance.TagMatchRewardList[matchInfo.characterListBlue.Count];
                gameResultInfo.rewardAmount = rewardInfo.RewardGold;
                if ( rewardInfo.RewardChestNo > 0 )
                {
                    Immortal<UserDataManager>.instance.AddChestAmount(rewardInfo.RewardChestNo, rewardInfo.RewardChestAmount);
                    gameResultInfo.chestGoods = rewardInfo.Goods;
                    gameResultInfo.chestNo = rewardInfo.RewardChestNo;
                    gameResultInfo.chestAmount = rewardInfo.RewardChestAmount;
                }

                gameResultInfo.result = 2;
                // The Tag Match refresh time is set to TimeManager's current time only after a
                // win.
                Immortal<UserDataManager>.instance.TagMatchRefreshTime = MonoBehaviourSingleton<TimeManager>.instance.GetCurrentTime();
                MonoBehaviourSingleton<GameManager>.instance.SetPlayWin = true;
                SendRankingScore(true);
            }
            else
            {
                gameResultInfo.result = 3;
                GameConfig.GameRewardInfo loseReward = MonoBehaviourSingleton<GameConfig>.instance.GetRewardInfo(MonoBehaviourSingleton<GameManager>.instance.GetGameMode(), false);
                // The loss reward may be null; the chest fields then keep their cleared values.
                if (loseReward != null)
                {
                    gameResultInfo.chestGoods = loseReward.chestGoods.name;
                    gameResultInfo.chestNo = loseReward.chestNo;
                    gameResultInfo.chestAmount = loseReward.chestAmount;
                }

                SendRankingScore(false);
            }

        }
        else if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {
            if (winPlayerID == PlayerID.blue)
            {
                // Reward row for the chosen round; if it is null, neither a reward nor the win
                // flag is set, but the round progress and the ranking score below still apply.
                TableWorldTourInfo rewardInfo = MonoBehaviourSingleton<TableManager>.instance.GetWorldTourInfo(matchInfo.selectRound);
                if (rewardInfo != null)
                {

                    gameResultInfo.rewardType = (RewardType)rewardInfo.RewardType;
                    gameResultInfo.rewardAmount = rewardInfo.RewardAmount;

                    gameResultInfo.chestGoods = rewardInfo.RewardGoods;

                    // The rewards in this block are granted only when the chosen round equals the
                    // user's current round, i.e. a first clear. A replay gets result 1 and only
                    // the Retry card fields, which this method records but does not add to the
                    // user data.
                    if (matchInfo.selectRound == Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo())   //최초플레이
                    {
                        if (rewardInfo.RewardCardType > 0)
                        {
                            // Card type 1: a character the user lacks is added with
                            // AddNewCharacter and flagged as new, while an owned one records its
                            // old amount and then gains RewardCardAmount. Type 3 treats a skill
                            // the same way, except that AddSkillAmount runs in both cases.
                            if (rewardInfo.RewardCardType == 1)
                            {
                                var info = Immortal<UserDataManager>.instance.GetCharacterInfo(rewardInfo.RewardCardNo);
                                if (info == null)
                                {
                                    Immortal<UserDataManager>.instance.AddNewCharacter(rewardInfo.RewardCardNo);
                                    gameResultInfo.newCardAccuire = true;
                                }
                                else
                                {
                                    gameResultInfo.currentAmount = info.amount;
                                    Immortal<UserDataManager>.instance.AddCharacterAmount(rewardInfo.RewardCardNo, rewardInfo.RewardCardAmount);
                                }
                            }
                            else if (rewardInfo.RewardCardType == 3)
                            {
                                var info = Immortal<UserDataManager>.instance.GetSkillInfo(rewardInfo.RewardCardNo);
                                if (info != null)
                                {
                                    gameResultInfo.currentAmount = info.amount;
                                }
                                else
                                {
                                    gameResultInfo.newCardAccuire = true;
                                }
                                Immortal<UserDataManager>.instance.AddSkillAmount(rewardInfo.RewardCardNo, rewardInfo.RewardCardAmount);
                            }

                            gameResultInfo.cardType = rewardInfo.RewardCardType;
                            gameResultInfo.cardNo = rewardInfo.RewardCardNo;
                            gameResultInfo.cardAmount = rewardInfo.RewardCardAmount;
                        }
                        else if (rewardInfo.RewardChestNo > 0)
                        {
                            // A chest is granted only when the row has no card reward.
                            Immortal<UserDataManager>.instance.AddChestAmount(rewardInfo.RewardChestNo, rewardInfo.RewardChestAmount);

                            gameResultInfo.chestNo = rewardInfo.RewardChestNo;
                            gameResultInfo.chestAmount = rewardInfo.RewardChestAmount; ;
                        }

                        gameResultInfo.result = 2;
                    }
                    else
                    {
                        if (rewardInfo.RewardCardTypeRetry > 0)
                        {
                            gameResultInfo.cardType = rewardInfo.RewardCardTypeRetry;
                            gameResultInfo.cardNo = rewardInfo.RewardCardNoRetry;
                            gameResultInfo.cardAmount = rewardInfo.RewardCardAmountRetry;
                        }

                        gameResultInfo.result = 1;
                    }

                    MonoBehaviourSingleton<GameManager>.instance.SetPlayWin = true;

                }

                // Clearing the current round moves it on by one; for example, clearing round 4 as
                // the current round sets it to 5 and stores 5 in LastPlayWorldRound. Replays leave
                // progress unchanged.
                if (matchInfo.selectRound == Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo())
                {
                    Immortal<UserDataManager>.instance.SetCurrentWorldTourRoundNo(matchInfo.selectRound + 1);
                    MonoBehaviourSingleton<GameManager>.instance.IsCheckClearWorldTour = true;
                    MonoBehaviourSingleton<GameManager>.instance.LastPlayWorldRound = Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo();
                }

                SendRankingScore(true);
            }
            else
            {
                gameResultInfo.result = 3;
                GameConfig.GameRewardInfo loseReward = MonoBehaviourSingleton<GameConfig>.instance.GetRewardInfo(MonoBehaviourSingleton<GameManager>.instance.GetGameMode(), false);
                if (loseReward != null)
                {
                    gameResultInfo.chestGoods = loseReward.chestGoods.name;
                    gameResultInfo.chestNo = loseReward.chestNo;
                    gameResultInfo.chestAmount = loseReward.chestAmount;
                }

                SendRankingScore(false);
            }
        }

        // Gold or gems are credited here once for every mode; rewardType stays gold unless the
        // World Tour row set it, and a type other than gem or gold adds nothing.
        if (gameResultInfo.rewardAmount > 0)
        {
            if (gameResultInfo.rewardType == RewardType.gem)
            {
                Immortal<UserDataManager>.instance.AddGem(gameResultInfo.rewardAmount);
            }
            else if (gameResultInfo.rewardType == RewardType.gold)
            {
                Immortal<UserDataManager>.instance.AddGold(gameResultInfo.rewardAmount);
            }
        }

    }

    /// <summary>
    /// Sends blue's ranking score for the finished match: a win sends the score GameConfig gives
    /// for the mode and blue's team size, and a loss sends 0. The callback sets recvRank and, on
    /// result 1, marks rankData; only a win also stores rankScore.
    /// </summary>
    void SendRankingScore(bool win)
    {
        sendRank = true;
        recvRank = false;
        if (win)
        {
            int score = MonoBehaviourSingleton<GameConfig>.instance.GetRankScore(MonoBehaviourSingleton<GameManager>.instance.GetGameMode(), matchInfo.characterListBlue.Count);
            MonoBehaviourSingleton<RankDataManager>.instance.RequestSendScore(Immortal<UserDataManager>.instance.GetFullUserKey(), score, (int sendResult) =>
            {
                recvRank = true;
                if (sendResult == 1)
                {
                    gameResultInfo.rankData = true;
                    // This callback may run after PlayNextGame has already shown the result, since
                    // it waits at most about 4 seconds.
                    gameResultInfo.rankScore = score;
                }
            });
        }
        else
        {
            MonoBehaviourSingleton<RankDataManager>.instance.RequestSendScore(Immortal<UserDataManager>.instance.GetFullUserKey(), 0, (int sendResult) =>
            {
                recvRank = true;
                if (sendResult == 1)
                {
                    gameResultInfo.rankData = true;
                }
            });
        }


    }

    /// <summary>
    /// Closes the match on screen. An interstitial ad is requested unless ads were bought off or
    /// the tutorial is running, mission and achievement counters are updated, and the result popup
    /// opens. The popup does not wait for the ad callback, which is empty.
    /// </summary>
    void ShowGameResult()
    {
        if (Immortal<UserDataManager>.instance.GetBuyRemoveAdsState() == 0&& !MonoBehaviourSingleton<GameManager>.instance.IsTutorialState)
        {
            

            MonoBehaviourSingleton<AdManager>.instance.ShowInterstitial((int adsResult) =>
            {

            });
        }

        if ( MonoBehaviourSingleton<GameManager>.instance.IsTutorialState)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetUITutorialManager.EndBattle();
        }

        PlayerID winPlayerID = PlayerID.blue;

        if (defeatTeamSide == PlayerID.blue)
            winPlayerID = PlayerID.red;

        // The win counters go up only for a blue win, together with a mission notice to the UI;
        // the battle counters go up for every match.
        if (winPlayerID == PlayerID.blue)
        {
            Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.battleWin, 1);
            Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.BattleWin, 1);

            UIMessage message = new UIMessage();
            message.messageID = UIMessageDefine.UpdateMissionNotify;
            MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
        }

        Immortal<UserDataManager>.instance.UpdateDailyMissionRecord(DailyMissionType.doBattle, 1);
        Immortal<UserDataManager>.instance.UpdateAchievementRecord(AchieveType.DoBattle, 1);

        MonoBehaviourSingleton<UIManager>.instance.GetPopup.OpenPopup_GameResult(gameResultInfo);
    }

    /// <summary>
    /// Routes an attack command to the given side; an ID other than blue or red does nothing.
    /// </summary>
    public void Attack(PlayerID playerID)
    {
        if (playerID == PlayerID.blue)
        {
            PlayerBlue.GetComponent<PlayCharacter>().Attack();
        }
        else if (playerID == PlayerID.red)
        {
            PlayerRed.GetComponent<PlayCharacter>().Attack();
        }
    }

    /// <summary>
    /// Reports whether the given side's skill can be used; any other ID returns false.
    /// </summary>
    public bool IsSkillEnable(PlayerID playerID)
    {
        if (playerID == PlayerID.blue)
        {
            return PlayerBlue.GetComponent<PlayCharacter>().IsSkillEanble();
        }
        else if (playerID == PlayerID.red)
        {
            return PlayerRed.GetComponent<PlayCharacter>().IsSkillEanble();
        }

        return false;
    }

    public void UseSkill(PlayerID playerID)
    {
        if (playerID == PlayerID.blue)
        {
            PlayerBlue.GetComponent<PlayCharacter>().UseSkill();
        }
        else if (playerID == PlayerID.red)
        {
            PlayerRed.GetComponent<PlayCharacter>().UseSkill();
        }
    }

    /// <summary>
    /// Called on each hit during play: shakes the camera and, once either fighter's CurrentHPRatio
    /// is 50 or lower in a recordable round outside the tutorial, starts one recording. For
    /// example, blue at 48 and red at 80 starts recording when lastGameRound is true.
    /// </summary>
    public void AttackPlayer()
    {
        if (gameState == GameState.play)
        {
            MonoBehaviourSingleton<CameraController>.instance.Shake();

            if (PlayerBlue.CurrentHPRatio <= 50.0f || PlayerRed.CurrentHPRatio <= 50.0f)
            {
                if ( lastGameRound && !startRecording && !MonoBehaviourSingleton<GameManager>.instance.IsTutorialState )
                {
                    startRecording = true;
                    MonoBehaviourSingleton<MegacoolHighscore>.instance.StartRecording();
                }
            }
        }
    }

    /// <summary>
    /// Handles the final hit while gameState is play: the winner's GameEndReady gets true and the
    /// loser's false, and then slow motion runs for 3 units of TimeManager game time.
    /// </summary>
    public void AttackPlayerFinish(PlayerID defeatSide)
    {
        if (gameState == GameState.play)
        {
            PlayerBlue.GetComponent<PlayCharacter>().GameEndReady(defeatSide == PlayerID.red);
            PlayerRed.GetComponent<PlayCharacter>().GameEndReady(defeatSide == PlayerID.blue);

            StartCoroutine( LastDamageTimeStop(3.0f) );
        }
    }

    /// <summary>
    /// Sets Time.timeScale to 0.2 and adds up the change in TimeManager's game time on each frame
    /// until the total reaches the given time. WaitForEndOfFrame is not tied to timeScale, so the
    /// loop keeps running under slow motion. Afterwards both characters get GameEnd and the time
    /// scale captured in Start is restored.
    /// </summary>
    IEnumerator LastDamageTimeStop(float time)
    {
        float waitTime = 0;
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
        Time.timeScale = 0.2f;
        do
        {
            yield return new WaitForEndOfFrame();

            float dltaTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();

            waitTime += dltaTime;

        } while (waitTime < time);

        PlayerBlue.GetComponent<PlayCharacter>().GameEnd();
        PlayerRed.GetComponent<PlayCharacter>().GameEnd();

        Time.timeScale = MonoBehaviourSingleton<GamePlayManager>.instance.GetInitTimeScale();
    }

    #region [바탕]

    //HP에 따른 아이템 제어
    public void ItemEnable()
    {
        // Picks one prefab from Items at random, takes an instance from GameObjectPool, places it
        // at ItemSpawnArea with the manager's rotation and records it for return. Random.Range
        // with int bounds excludes the upper bound, so any index can be chosen, and Items must not
        // be empty.
        var item = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(Items[UnityEngine.Random.Range(0, Items.Length)]);
        item.transform.position = ItemSpawnArea.transform.position;
        item.transform.rotation = this.transform.rotation;
        createItemList.Add(item);
    }

    //전설::아이템효과
    public void ItemGetBig(string Player)
    {
        StartCoroutine(GetItemBig(Player));
    }


    /// <summary>
    /// Doubles the named fighter's scale for 5 s of scaled time and then sets it back to 1; names
    /// other than "PlayerBlue" and "PlayerRed" do nothing. A second pickup within those 5 s starts
    /// another coroutine, and the earlier one still shrinks the fighter when its own time runs out.
    /// </summary>
    IEnumerator GetItemBig(string Player)//캐릭터가 아이템을 획득시
    {
        if (Player == "PlayerBlue")
        {
            PlayerBlue.transform.localScale = new Vector3(2f, 2f, 2f);
            yield return new WaitForSeconds(5.0f);
            PlayerBlue.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (Player == "PlayerRed")
        {
            PlayerRed.transform.localScale = new Vector3(2f, 2f, 2f);
            yield return new WaitForSeconds(5.0f);
            PlayerRed.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
    #endregion
}
