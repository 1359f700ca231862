/*
 * Starts a match directly from values set in the Unity inspector. Start loads user data, does the
 * first UI setup and builds the effect pool, then waits for the game tables to load. Only inside
 * that callback does it initialise user data and UI, copy the chosen mode into the inherited
 * gameMode and call StartTestPlay. StartTestPlay switches the scene to play and builds a
 * GameMatchInfo whose blue and red character lists depend on the mode. It then hands that info to
 * GamePlayManager through InitPlay before PlayStart.
 */
using UnityEngine;

public class PlayTestGameManager : GameManager {
    /// <summary>
    /// Copied into gameMode only after the tables finish loading; StartTestPlay reads gameMode, so
    /// calling it earlier uses whatever gameMode already held.
    /// </summary>
    [SerializeField] GameMode testGameMode;
    /// <summary>
    /// Used by the Battle and 1on1 paths only; TagMatch leaves the match's win count at its
    /// default.
    /// </summary>
    [SerializeField] int winCount = 3;
    [SerializeField] int player01Character;
    [SerializeField] int player01Lv;
    [SerializeField] int player01WeaponLv;
    [SerializeField] SkillType player01Skill;
    [SerializeField] int player01SkillLv;

    [SerializeField] int player02Character;
    [SerializeField] int player02Lv;
    [SerializeField] int player02WeaponLv;
    [SerializeField] SkillType player02Skill;
    [SerializeField] int player02SkillLv;
    /// <summary>
    /// Applied to red entries in Battle and TagMatch; the 1on1 path does not set it.
    /// </summary>
    [SerializeField] int player02AILv;
    /// <summary>
    /// Each entry is a character number; in TagMatch every entry becomes one character sharing that
    /// side's level, weapon level and skill settings.
    /// </summary>
    [SerializeField] int[] player01TagList;
    [SerializeField] int[] player02TagList;
    // Use this for initialization
    void Start() {
        //資源表準備
       Immortal<UserDataManager>.instance.Load();
       MonoBehaviourSingleton<UIManager>.instance.FirstInit();
       //EffectManager 先建立資源池
       MonoBehaviourSingleton<EffectManager>.instance.InitEffect();
       //讀取並產生所有表格資訊
       MonoBehaviourSingleton<TableManager>.instance.LoadGameTable(() => {
            //依照User Data更新角色能力值
            Immortal<UserDataManager>.instance.Init();

            //穿著物件資訊表
            MonoBehaviourSingleton<UIManager>.instance.Init(); 

            gameMode = testGameMode;
            StartTestPlay();
        });
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Puts GamePlayManager into play-test mode, shows the play page and swaps the lobby object for
    /// the gameplay object before building and starting the match.
    /// </summary>
    public void StartTestPlay() {
        MonoBehaviourSingleton<GamePlayManager>.instance.SetPlayTestMode();
        MonoBehaviourSingleton<UIManager>.instance.ChangeLobbyPage(UIMain.UIPage.page_Play);

        LobbyStage.SetActive(false);
        GamePlay.SetActive(true);

        // Modes other than the three handled below leave both character lists empty and winCount
        // unset.
        var gameMatchInfo = new GameMatchInfo();
        gameMatchInfo.gameMode = gameMode;
        if (gameMode == GameMode.Mode_Battle) {
            gameMatchInfo.winCount = winCount;
            gameMatchInfo.AIEnmey = true;

            var player01 = new GamePlayCharacterInfo();
            player01.characterNo = player01Character;
            player01.lv = player01Lv;
            // The weapon number reuses the character number here and in every branch below.
            player01.weaponNo = player01Character;
            player01.weaponLv = player01WeaponLv;
            // The cast stores the SkillType's underlying integer value.
            player01.skillNo = (int)player01Skill;
            player01.skillLv = player01SkillLv;
            gameMatchInfo.characterListBlue.Add(player01);

            var player02 = new GamePlayCharacterInfo();
            player02.characterNo = player02Character;
            player02.lv = player02Lv;
            player02.weaponNo = player02Character;
            player02.weaponLv = player02WeaponLv;
            player02.skillNo = (int)player02Skill;
            player02.skillLv = player02SkillLv;
            player02.aiLv = player02AILv;
            gameMatchInfo.characterListRed.Add(player02);
        } else if (gameMode == GameMode.Mode_1on1) {
            gameMatchInfo.winCount = winCount;
            // Unlike Battle, the red side is not AI-controlled here and no AI level is set.
            gameMatchInfo.AIEnmey = false;

            var player01 = new GamePlayCharacterInfo();
            player01.characterNo = player01Character;
            player01.lv = player01Lv;
            player01.weaponNo = player01Character;
            player01.weaponLv = player01WeaponLv;
            player01.skillNo = (int)player01Skill;
            player01.skillLv = player01SkillLv;
            gameMatchInfo.characterListBlue.Add(player01);

            var player02 = new GamePlayCharacterInfo();
            player02.characterNo = player02Character;
            player02.lv = player02Lv;
            player02.weaponNo = player02Character;
            player02.weaponLv = player02WeaponLv;
            player02.skillNo = (int)player02Skill;
            player02.skillLv = player02SkillLv;
            gameMatchInfo.characterListRed.Add(player02);
        } else if (gameMode == GameMode.Mode_TagMatch) {
            gameMatchInfo.AIEnmey = true;

            // Example: a list {2, 5} adds two blue entries, with character and weapon 2 and then
            // 5, both at player01Lv.
            for (var i = 0; i < player01TagList.Length; i++) {
                var player01 = new GamePlayCharacterInfo();
                player01.characterNo = player01TagList[i];
                player01.lv = player01Lv;
                player01.weaponNo = player01TagList[i];
                player01.weaponLv = player01WeaponLv;
                player01.skillNo = (int)player01Skill;
                player01.skillLv = player01SkillLv;
                gameMatchInfo.characterListBlue.Add(player01);
            }

            for (var i = 0; i < player02TagList.Length; i++) {
                var player02 = new GamePlayCharacterInfo();
                player02.characterNo = player02TagList[i];
                player02.lv = player02Lv;
                player02.weaponNo = player02TagList[i];
                player02.weaponLv = player02WeaponLv;
                player02.skillNo = (int)player02Skill;
                player02.skillLv = player02SkillLv;
                player02.aiLv = player02AILv;
                gameMatchInfo.characterListRed.Add(player02);
            }
        }
        // InitPlay must receive the finished match info before PlayStart begins the match.
        MonoBehaviourSingleton<GamePlayManager>.instance.InitPlay(gameMatchInfo);
        MonoBehaviourSingleton<GamePlayManager>.instance.PlayStart();
    }
}
