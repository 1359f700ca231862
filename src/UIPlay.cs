/*
 * Drives the in-match HUD for two sides, blue and red: names, weapon and skill icons, level stars,
 * round score markers, reserve character portraits, HP bars, skill cooldown fills, floating damage
 * numbers and the pause, result and revive popups. Awake caches the child objects of each grouping
 * node into index-ordered lists, and every later call shows or hides entries of those lists by
 * index. Other managers drive the HUD through the public methods, typically InitPlay for the
 * layout, SetCharacterInfo per side, ReadyGame, then per-round and end-of-match updates. Which
 * panels are visible depends on the game mode read from GameManager, so the PVP and PVE variants
 * of the same widget are kept in step, or chosen between, throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPlay : MonoBehaviour
{
    /// <summary>
    /// Text that SetStartCount overwrites with whatever string the caller passes.
    /// </summary>
    [SerializeField]
    Text StartCount = null;
    [SerializeField]
    Text Blue_Name = null;
    [SerializeField]
    Text Red_Name = null;
    /// <summary>
    /// Per-side widget groups come in two layouts: the plain objects are the 1on1 (PVP) panel and
    /// the _PVE objects are the panel used in the other modes. InitPlay toggles which group is
    /// visible, and SetCharacterInfo writes to both so either is correct when shown.
    /// </summary>
    [SerializeField]
    GameObject Blue_PVP = null;
    [SerializeField]
    GameObject Blue_Skill = null;
    [SerializeField]
    Image Blue_WeaponIcon = null;
    [SerializeField]
    Image Blue_SkillIcon = null;
    /// <summary>
    /// Parent nodes whose children are the level star icons; Awake reads the children into the
    /// matching star lists, and SetCharacterInfo expects at least five children in each.
    /// </summary>
    [SerializeField]
    GameObject Blue_CharacterLv = null;
    [SerializeField]
    GameObject Blue_WeaponLv = null;
    [SerializeField]
    GameObject Blue_SkillLv = null;
    [SerializeField]
    GameObject Blue_PVE = null;
    [SerializeField]
    Image Skill_CoolTimeBlue_PVE = null;
    [SerializeField]
    GameObject Blue_Skill_PVE = null;
    [SerializeField]
    Image Blue_WeaponIcon_PVE = null;
    [SerializeField]
    Image Blue_SkillIcon_PVE = null;
    [SerializeField]
    GameObject Blue_WeaponLv_PVE = null;
    [SerializeField]
    GameObject Blue_SkillLv_PVE = null;

    [SerializeField]
    GameObject Red_PVP = null;
    [SerializeField]
    GameObject Red_Skill = null;
    [SerializeField]
    Image Red_WeaponIcon = null;
    [SerializeField]
    Image Red_SkillIcon = null;
    [SerializeField]
    GameObject Red_CharacterLv = null;
    [SerializeField]
    GameObject Red_WeaponLv = null;
    [SerializeField]
    GameObject Red_SkillLv = null;

    [SerializeField]
    GameObject Red_PVE = null;
    [SerializeField]
    Image Skill_CoolTimeRed_PVE = null;
    [SerializeField]
    GameObject Red_Skill_PVE = null;
    [SerializeField]
    Image Red_WeaponIcon_PVE = null;
    [SerializeField]
    Image Red_SkillIcon_PVE = null;

    [SerializeField]
    GameObject Red_WeaponLv_PVE = null;
    [SerializeField]
    GameObject Red_SkillLv_PVE = null;

    /// <summary>
    /// Lists filled once in Awake from the children of the corresponding parent node, in hierarchy
    /// order, so list index equals on-screen slot index. The blue and red lists of a pair are
    /// indexed with the same counter in several loops and must have equal lengths.
    /// </summary>
    List<GameObject> Blue_Score_BaseList = new List<GameObject>();
    List<GameObject> Blue_Score_List = new List<GameObject>();
    List<GameObject> Red_Score_BaseList = new List<GameObject>();
    List<GameObject> Red_Score_List = new List<GameObject>();
    List<GameObject> Blue_CharacterList = new List<GameObject>();
    List<GameObject> Red_CharacterList = new List<GameObject>();

    List<GameObject> Blue_characterLvStarList = new List<GameObject>();
    List<GameObject> Blue_weaponLvStarList = new List<GameObject>();
    List<GameObject> Blue_skillLvStarList = new List<GameObject>();
    List<GameObject> Red_characterLvStarList = new List<GameObject>();
    List<GameObject> Red_weaponLvStarList = new List<GameObject>();
    List<GameObject> Red_skillLvStarList = new List<GameObject>();

    List<GameObject> Blue_weaponLvStarList_PVE = new List<GameObject>();
    List<GameObject> Blue_skillLvStarList_PVE = new List<GameObject>();
    List<GameObject> Red_weaponLvStarList_PVE = new List<GameObject>();
    List<GameObject> Red_skillLvStarList_PVE = new List<GameObject>();

    /// <summary>
    /// Each side has two HP sliders: the first jumps straight to the new value and the second
    /// trails behind it, animated by HPGauge.
    /// </summary>
    [SerializeField]
    Slider HP_Red = null;
    [SerializeField]
    Slider HP_Red2 = null;
    [SerializeField]
    Slider HP_Blue = null;
    [SerializeField]
    Slider HP_Blue2 = null;
    [SerializeField]
    Image Skill_CoolTimeRed = null;
    [SerializeField]
    Image Skill_CoolTimeBlue = null;
    [SerializeField]
    GameObject Score_RedBase = null;
    [SerializeField]
    GameObject Score_Red = null;
    [SerializeField]
    GameObject Score_BlueBase = null;
    [SerializeField]
    GameObject Score_Blue = null;
    [SerializeField]
    GameObject Character_Blue = null;
    [SerializeField]
    GameObject Character_Red = null;
    [SerializeField]
    GameObject Pop_GameResult = null;
    [SerializeField]
    GameObject Result_RedWin = null;
    [SerializeField]
    GameObject Result_RedLose = null;
    [SerializeField]
    GameObject Result_BlueWin = null;
    [SerializeField]
    GameObject Result_BlueLose = null;
    [SerializeField]
    GameObject Result_RedScore = null;
    [SerializeField]
    GameObject Result_BlueScore = null;
    [SerializeField]
    GameObject Result_Exit = null;
    [SerializeField]
    GameObject Pop_GamePause = null;
    [SerializeField]
    GameObject Pop_GameRevive = null;
    [SerializeField]
    GameObject Button_Pause = null;
    [SerializeField]
    GameObject AttackRed = null;
    [SerializeField]
    GameObject AttackBlue = null;
    [SerializeField]
    Image SkillRed = null;
    [SerializeField]
    Image SkillBlue = null;

    /// <summary>
    /// Templates for floating damage numbers; Awake turns each into the first entry of a small
    /// reuse pool.
    /// </summary>
    [SerializeField]
    GameObject DamageUIBlue = null;
    [SerializeField]
    GameObject DamageUIRed = null;


    /// <summary>
    /// Pools of idle damage-number objects; ShowDamageUI takes from the front and appends back to
    /// the end once the display time has passed.
    /// </summary>
    List<GameObject> DamageUIBlueList = new List<GameObject>();
    List<GameObject> DamageUIRedList = new List<GameObject>();

    /// <summary>
    /// Handle of the HP animation currently running for each side, kept so a new hit can stop the
    /// previous animation before starting another.
    /// </summary>
    private Coroutine HPBarCoroutineBlue;
    private Coroutine HPBarCoroutineRed;
    /// <summary>
    /// Time scale in effect before pausing, restored by OnGameContinue.
    /// </summary>
    float prevTimeScale = 1.0F;

    /// <summary>
    /// Builds every cached child list, hooks the two attack buttons and fills the damage-number
    /// pools. Must run before any public method, since all of them index into these lists.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < Score_BlueBase.transform.childCount;i++)
        {
            Blue_Score_BaseList.Add(Score_BlueBase.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Score_Blue.transform.childCount; i++)
        {
            Blue_Score_List.Add(Score_Blue.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Score_RedBase.transform.childCount; i++)
        {
            Red_Score_BaseList.Add(Score_RedBase.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Score_Red.transform.childCount; i++)
        {
            Red_Score_List.Add(Score_Red.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Character_Blue.transform.childCount; i++)
        {
            Blue_CharacterList.Add(Character_Blue.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < Character_Red.transform.childCount; i++)
        {
            Red_CharacterList.Add(Character_Red.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Blue_CharacterLv.transform.childCount; i++)
        {
            Blue_characterLvStarList.Add(Blue_CharacterLv.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Blue_WeaponLv.transform.childCount; i++)
        {
            Blue_weaponLvStarList.Add(Blue_WeaponLv.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Blue_SkillLv.transform.childCount; i++)
        {
            Blue_skillLvStarList.Add(Blue_SkillLv.transform.GetChild(i).gameObject);
        }


        for (int i = 0; i < Red_CharacterLv.transform.childCount; i++)
        {
            Red_characterLvStarList.Add(Red_CharacterLv.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Red_WeaponLv.transform.childCount; i++)
        {
            Red_weaponLvStarList.Add(Red_WeaponLv.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Red_SkillLv.transform.childCount; i++)
        {
            Red_skillLvStarList.Add(Red_SkillLv.transform.GetChild(i).gameObject);
        }



        for (int i = 0; i < Blue_WeaponLv_PVE.transform.childCount; i++)
        {
            Blue_weaponLvStarList_PVE.Add(Blue_WeaponLv_PVE.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Blue_SkillLv_PVE.transform.childCount; i++)
        {
            Blue_skillLvStarList_PVE.Add(Blue_SkillLv_PVE.transform.GetChild(i).gameObject);
        }


        for (int i = 0; i < Red_WeaponLv_PVE.transform.childCount; i++)
        {
            Red_weaponLvStarList_PVE.Add(Red_WeaponLv_PVE.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < Red_SkillLv_PVE.transform.childCount; i++)
        {
            Red_skillLvStarList_PVE.Add(Red_SkillLv_PVE.transform.GetChild(i).gameObject);
        }

        // UIButtonEvent is added at runtime, so the attack handlers are wired here rather than in
        // the scene.
        UIButtonEvent attack_Red = AttackRed.AddComponent<UIButtonEvent>();
        attack_Red.OnPress = OnAttack_PlayerRed;
        UIButtonEvent attack_Blue = AttackBlue.AddComponent<UIButtonEvent>();
        attack_Blue.OnPress = OnAttack_PlayerBlue;


        // The template is added to the pool first and deactivated before cloning, so all ten
        // clones made below start inactive as well, because Instantiate copies the active state.
        // Each side's pool therefore starts with 11 objects.
        DamageUIBlueList.Add(DamageUIBlue);
        DamageUIBlue.SetActive(false);

        for (int i = 0; i < 10; i++)
        {
            GameObject damageUI = GameObject.Instantiate(DamageUIBlue);
            // Clones are placed under the template's parent with its local scale so they land in
            // the same canvas space and size as the template.
            damageUI.transform.SetParent(DamageUIBlue.transform.parent);
            damageUI.transform.localScale = DamageUIBlue.transform.localScale;
            DamageUIBlueList.Add(damageUI);
        }

        DamageUIRedList.Add(DamageUIRed);
        DamageUIRed.SetActive(false);

        for (int i = 0; i < 10; i++)
        {
            GameObject damageUI = GameObject.Instantiate(DamageUIRed);
            damageUI.transform.SetParent(DamageUIRed.transform.parent);
            damageUI.transform.localScale = DamageUIRed.transform.localScale;
            DamageUIRedList.Add(damageUI);
        }

    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Hides every popup and the pause button, leaving only the base HUD.
    /// </summary>
    public void Init()
    {
        Pop_GamePause.SetActive(false);
        Pop_GameResult.SetActive(false);
        Button_Pause.SetActive(false);
        Pop_GameRevive.SetActive(false);

    }

    /// <summary>
    /// Shows the pause popup, writes its labels and freezes game time.
    /// </summary>
    public void OnGamePause()
    {
        // Activated first because GetComponentsInChildren skips inactive objects by default; while
        // the popup is hidden its children would not be found.
        Pop_GamePause.SetActive(true);

        // The array starts with the popup's own Transform and then lists descendants depth-first,
        // so the indices tested below are positions in that walk, not child indices. Only objects
        // named "Text" at indices 3, 5 and 7 get a string; reordering or adding children in the
        // popup shifts which labels match.
        Transform [] transforms = Pop_GamePause.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transforms.Length;i++)
        {
            Debug.Log("暂停界面=" + transforms[i].name);
            if (transforms[i].name == "Text")
            {
                if (i == 3)
                {
                    transforms[i].GetComponent<Text>().text = "暂停";
                }
                else if (i == 5)
                {
                    transforms[i].GetComponent<Text>().text = "继续";
                }
                    else if (i == 7)
                {
                    transforms[i].GetComponent<Text>().text = "离开";
                }
            }
        }
        // The current scale is saved before being set to zero so OnGameContinue can restore it
        // rather than forcing 1.
        prevTimeScale = Time.timeScale;
        Time.timeScale = 0.0F;
    }

    /// <summary>
    /// Closes the pause popup and restores the time scale saved by OnGamePause.
    /// </summary>
    public void OnGameContinue()
    {
        Pop_GamePause.SetActive(false);
        Time.timeScale = prevTimeScale;
    }
    
    /// <summary>
    /// Time scale is reset to 1 before handing control to GameManager so whatever runs next is not
    /// left frozen by a pause.
    /// </summary>
    public void OnExitGame()
    {
        Time.timeScale = 1.0F;
        GameManager.instance.EndPlay();
    }

    /// <summary>
    /// In 1on1 this button attacks as red; in every other mode the same button attacks as blue, so
    /// one control serves whichever side is human-controlled.
    /// </summary>
    public void OnAttack_PlayerRed()
    {
        if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            GamePlayManager.instance.Attack(GamePlayManager.PlayerID.red);
        }
        else
        {
            GamePlayManager.instance.Attack(GamePlayManager.PlayerID.blue);
        }
    }

    /// <summary>
    /// In 1on1 this attacks as blue; in the other modes it instead triggers blue's skill, and only
    /// when GamePlayManager reports the skill available.
    /// </summary>
    public void OnAttack_PlayerBlue()
    {
        if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            GamePlayManager.instance.Attack(GamePlayManager.PlayerID.blue);
            return;
        }

        if (GamePlayManager.instance.IsSkillEnable(GamePlayManager.PlayerID.blue))
            GamePlayManager.instance.UseSkill(GamePlayManager.PlayerID.blue);

    }

    /// <summary>
    /// Uses red's skill only when GamePlayManager reports it available; otherwise the press does
    /// nothing.
    /// </summary>
    public void OnSkill01_PlayerRed()
    {
        if (GamePlayManager.instance.IsSkillEnable(GamePlayManager.PlayerID.red))
            GamePlayManager.instance.UseSkill(GamePlayManager.PlayerID.red);
    }

    public void OnSkill02_PlayerRed()
    {

    }

    /// <summary>
    /// Same availability check as the red skill button, for blue.
    /// </summary>
    public void OnSkill01_PlayerBlue()
    {
        if (GamePlayManager.instance.IsSkillEnable(GamePlayManager.PlayerID.blue))
            GamePlayManager.instance.UseSkill(GamePlayManager.PlayerID.blue);
    }

    public void OnSkill02_PlayerBlue()
    {

    }

    /// <summary>
    /// Lays out the HUD for a new match according to the game mode: Battle and 1on1 show round
    /// score markers, TagMatch and WorldTour show reserve character portraits instead. Modes other
    /// than these four leave the mode-dependent parts as they were.
    /// </summary>
    public void InitPlay(int gameCount, List<GamePlayCharacterInfo> blueList, List<GamePlayCharacterInfo> redList)
    {
        Pop_GamePause.SetActive(false);
        Pop_GameResult.SetActive(false);
        Button_Pause.SetActive(true);
        Result_Exit.SetActive(false);
        Pop_GameRevive.SetActive(false);

        // Only 1on1 lets the red skill image receive clicks; in the other modes red's skill image
        // ignores raycasts, so only blue's skill image responds to touch.
        if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_Battle)
        {
            SkillBlue.raycastTarget = true;
            SkillRed.raycastTarget = false;

            Score_RedBase.SetActive(true);
            Score_Red.SetActive(true);
            Score_BlueBase.SetActive(true);
            Score_Blue.SetActive(true);

            Character_Blue.SetActive(false);
            Character_Red.SetActive(false);
            Blue_PVP.SetActive(false);
            Red_PVP.SetActive(false);
            Blue_PVE.SetActive(true);
            Red_PVE.SetActive(true);

            // Shows one empty score slot per round: with gameCount 3 and five slots, slots 0 to 2
            // are shown and 3 to 4 hidden. Every filled marker is hidden so a new match starts at
            // zero. Red lists are indexed with the blue count, so both sides need the same number
            // of slots.
            for (int i = 0; i < Blue_Score_BaseList.Count; i++)
            {
                if (i < gameCount)
                {
                    Blue_Score_BaseList[i].SetActive(true);
                    Red_Score_BaseList[i].SetActive(true);
                }
                else
                {
                    Blue_Score_BaseList[i].SetActive(false);
                    Red_Score_BaseList[i].SetActive(false);
                }
                Blue_Score_List[i].SetActive(false);
                Red_Score_List[i].SetActive(false);
            }

        }
        else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_1on1)
        {
            SkillBlue.raycastTarget = true;
            SkillRed.raycastTarget = true;

            Score_RedBase.SetActive(true);
            Score_Red.SetActive(true);
            Score_BlueBase.SetActive(true);
            Score_Blue.SetActive(true);

            Character_Blue.SetActive(false);
            Character_Red.SetActive(false);
            Blue_PVP.SetActive(true);
            Red_PVP.SetActive(true);
            Blue_PVE.SetActive(false);
            Red_PVE.SetActive(false);

            // Same slot layout as Battle mode, but with the PVP panels shown instead of the PVE
            // ones.
            for (int i = 0; i < Blue_Score_BaseList.Count; i++)
            {
                if (i < gameCount)
                {
                    Blue_Score_BaseList[i].SetActive(true);
                    Red_Score_BaseList[i].SetActive(true);
                }
                else
                {
                    Blue_Score_BaseList[i].SetActive(false);
                    Red_Score_BaseList[i].SetActive(false);
                }
                Blue_Score_List[i].SetActive(false);
                Red_Score_List[i].SetActive(false);
            }
        }
        else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch)
        {

            SkillBlue.raycastTarget = true;
            SkillRed.raycastTarget = false;

            Score_RedBase.SetActive(false);
            Score_Red.SetActive(false);
            Score_BlueBase.SetActive(false);
            Score_Blue.SetActive(false);

            Character_Blue.SetActive(true);
            Character_Red.SetActive(true);
            Blue_PVP.SetActive(false);
            Red_PVP.SetActive(false);
            Blue_PVE.SetActive(true);
            Red_PVE.SetActive(true);

            // One portrait per team member, in list order: the character's table entry supplies a
            // sprite path loaded from Resources into the Image on the first child of the slot's
            // first child. Slots beyond the team size are hidden; characterNo must be a valid key
            // in TableManager's character table.
            for (int i = 0; i < Blue_CharacterList.Count; i++)
            {
                if (i < blueList.Count)
                {
                    TableCharacterInfo info = TableManager.instance.CharacterList[blueList[i].characterNo];
                    Blue_CharacterList[i].SetActive(true);
                    Blue_CharacterList[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(info.UI);
                }
                else
                {
                    Blue_CharacterList[i].SetActive(false);
                }
            }

            for (int i = 0; i < Red_CharacterList.Count; i++)
            {
                if (i < redList.Count)
                {
                    TableCharacterInfo info = TableManager.instance.CharacterList[redList[i].characterNo];

                    Red_CharacterList[i].SetActive(true);
                    Red_CharacterList[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(info.UI);
                }
                else
                {
                    Red_CharacterList[i].SetActive(false);
                }
            }
        }
        else if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour)
        {

            SkillBlue.raycastTarget = true;
            SkillRed.raycastTarget = false;

            Score_RedBase.SetActive(false);
            Score_Red.SetActive(false);
            Score_BlueBase.SetActive(false);
            Score_Blue.SetActive(false);

            Character_Blue.SetActive(true);
            Character_Red.SetActive(true);
            Blue_PVP.SetActive(false);
            Red_PVP.SetActive(false);
            Blue_PVE.SetActive(true);
            Red_PVE.SetActive(true);

            // Identical portrait setup to TagMatch mode.
            for (int i = 0; i < Blue_CharacterList.Count; i++)
            {
                if (i < blueList.Count)
                {
                    TableCharacterInfo info = TableManager.instance.CharacterList[blueList[i].characterNo];
                    Blue_CharacterList[i].SetActive(true);
                    Blue_CharacterList[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(info.UI);
                }
                else
                {
                    Blue_CharacterList[i].SetActive(false);
                }
            }

            for (int i = 0; i < Red_CharacterList.Count; i++)
            {
                if (i < redList.Count)
                {
                    TableCharacterInfo info = TableManager.instance.CharacterList[redList[i].characterNo];

                    Red_CharacterList[i].SetActive(true);
                    Red_CharacterList[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(info.UI);
                }
                else
                {
                    Red_CharacterList[i].SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Fills one side's name, weapon icon, skill icon and level stars on both the PVP and PVE
    /// panels, so either layout is correct when shown. Sides other than blue or red change nothing.
    /// </summary>
    public void SetCharacterInfo(GamePlayManager.PlayerID playerSide, int characterNo, int characterLv, int weaponNo, int weaponLv, int skillNo, int skillLv)
    {
        
        if (playerSide == GamePlayManager.PlayerID.blue)
        {
            // Weapon and skill icons are loaded from Resources using the path TableManager returns
            // for the number.
            Blue_WeaponIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetWeaponUI(weaponNo));
            Blue_WeaponIcon_PVE.sprite = Resources.Load<Sprite>(TableManager.instance.GetWeaponUI(weaponNo));
            LanguageInfo info = TableManager.instance.GetCharacterName(characterNo);
            // When no name entry exists for the character, the previous name and font size stay on
            // screen.
            if(info != null)
            {
                Blue_Name.text = info.Text;
                Blue_Name.fontSize = info.FontSize;
            }
            // A level shows level minus one stars: characterLv 3 gives i < 2, so stars 0 and 1 are
            // shown and 2 to 4 hidden; level 1 or lower shows none. The loop always visits five
            // stars, so each star list must hold at least five entries, and a level above 6 still
            // shows five.
            for (int i = 0; i < 5; i++)
            {
                if (i < characterLv-1)
                {
                    Blue_characterLvStarList[i].SetActive(true);
                }
                else
                {
                    Blue_characterLvStarList[i].SetActive(false);
                }
            }
            
            for (int i = 0; i < 5; i++)
            {
                if (i < weaponLv - 1)
                {
                    Blue_weaponLvStarList[i].SetActive(true);
                    Blue_weaponLvStarList_PVE[i].SetActive(true);
                }
                else
                {
                    Blue_weaponLvStarList[i].SetActive(false);
                    Blue_weaponLvStarList_PVE[i].SetActive(false);
                }
            }

            // A skillNo of zero or less hides both skill panels and leaves their stars and icons
            // untouched.
            if (skillNo > 0)
            {
                Blue_Skill.SetActive(true);
                Blue_SkillIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetSkillUI(skillNo));
                Blue_Skill_PVE.SetActive(true);
                Blue_SkillIcon_PVE.sprite = Resources.Load<Sprite>(TableManager.instance.GetSkillUI(skillNo));
                for (int i = 0; i < 5; i++)
                {
                    if (i < skillLv - 1)
                    {
                        Blue_skillLvStarList[i].SetActive(true);
                        Blue_skillLvStarList_PVE[i].SetActive(true);
                    }
                    else
                    {
                        Blue_skillLvStarList[i].SetActive(false);
                        Blue_skillLvStarList_PVE[i].SetActive(false);
                    }
                }
            }
            else
            {
                Blue_Skill.SetActive(false);
                Blue_Skill_PVE.SetActive(false);
            }
        }
        else if (playerSide == GamePlayManager.PlayerID.red)
        {
            // Same steps as the blue branch, applied to red's widgets.
            Red_WeaponIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetWeaponUI(weaponNo));
            Red_WeaponIcon_PVE.sprite = Resources.Load<Sprite>(TableManager.instance.GetWeaponUI(weaponNo));
            LanguageInfo info = TableManager.instance.GetCharacterName(characterNo);
            if (info != null)
            {
                Red_Name.text = info.Text;
                Red_Name.fontSize = info.FontSize;
            }
            for (int i = 0; i < 5; i++)
            {
                if (i < characterLv - 1)
                {
                    Red_characterLvStarList[i].SetActive(true);
                }
                else
                {
                    Red_characterLvStarList[i].SetActive(false);
                }
            }

            for (int i = 0; i < 5; i++)
            {
                if (i < weaponLv - 1)
                {
                    Red_weaponLvStarList[i].SetActive(true);
                    Red_weaponLvStarList_PVE[i].SetActive(true);
                }
                else
                {
                    Red_weaponLvStarList[i].SetActive(false);
                    Red_weaponLvStarList_PVE[i].SetActive(false);
                }
            }

            if (skillNo > 0)
            {
                Red_Skill.SetActive(true);
                Red_SkillIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetSkillUI(skillNo));
                Red_Skill_PVE.SetActive(true);
                Red_SkillIcon_PVE.sprite = Resources.Load<Sprite>(TableManager.instance.GetSkillUI(skillNo));
                for (int i = 0; i < 5; i++)
                {
                    if (i < skillLv - 1)
                    {
                        Red_skillLvStarList[i].SetActive(true);
                        Red_skillLvStarList_PVE[i].SetActive(true);
                    }
                    else
                    {
                        Red_skillLvStarList[i].SetActive(false);
                        Red_skillLvStarList_PVE[i].SetActive(false);
                    }
                }
            }
            else
            {
                Red_Skill.SetActive(false);
                Red_Skill_PVE.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Closes the result popup and empties all four cooldown fills so each round starts with no
    /// cooldown shown.
    /// </summary>
    public void ReadyGame()
    {
        Pop_GameResult.SetActive(false);
        Skill_CoolTimeRed.fillAmount = 0;
        Skill_CoolTimeRed_PVE.fillAmount = 0;
        Skill_CoolTimeBlue.fillAmount = 0;
        Skill_CoolTimeBlue_PVE.fillAmount = 0;

    }

    /// <summary>
    /// Shows the between-rounds result with score markers lit. Markers are only turned on here,
    /// never off, so lowering a score needs ResetPlayScore; a score above the number of markers
    /// would index past the list.
    /// </summary>
    public void ReadyNextGame(GamePlayManager.PlayerID defeatPlayerID, int PlayerBlueScore, int PlayerRedScore)
    {
        Pop_GameResult.SetActive(true);

        for (int i = 0; i < PlayerBlueScore; i++)
        {
            Blue_Score_List[i].SetActive(true);
        }
        for (int i = 0; i < PlayerRedScore; i++)
        {
            Red_Score_List[i].SetActive(true);
        }

        // All win and lose banners are cleared because this popup is the between-rounds view, not
        // the final one shown by EndGame.
        Result_RedWin.SetActive(false);
        Result_BlueWin.SetActive(false);
        Result_RedLose.SetActive(false);
        Result_BlueLose.SetActive(false);

        // The round score highlight goes to the side that was not defeated: red defeated shows the
        // blue score object. An ID that is neither side leaves both score objects as they were.
        if (defeatPlayerID == GamePlayManager.PlayerID.red)
        {
            Result_RedScore.SetActive(false);
            Result_BlueScore.SetActive(true);
        }
        else if (defeatPlayerID == GamePlayManager.PlayerID.blue)
        {
            Result_RedScore.SetActive(true);
            Result_BlueScore.SetActive(false);
        }
    }

    /// <summary>
    /// Same between-rounds popup without touching score markers, for modes that do not keep a round
    /// score.
    /// </summary>
    public void ReadyNextGame(GamePlayManager.PlayerID defeatPlayerID)
    {
        Pop_GameResult.SetActive(true);
        
        Result_RedWin.SetActive(false);
        Result_BlueWin.SetActive(false);
        Result_RedLose.SetActive(false);
        Result_BlueLose.SetActive(false);

        if (defeatPlayerID == GamePlayManager.PlayerID.red)
        {
            Result_RedScore.SetActive(false);
            Result_BlueScore.SetActive(true);
        }
        else if (defeatPlayerID == GamePlayManager.PlayerID.blue)
        {
            Result_RedScore.SetActive(true);
            Result_BlueScore.SetActive(false);
        }
    }

    /// <summary>
    /// Sets every score marker to exactly the given count, turning extras off as well as on:
    /// PlayerBlueScore 2 with five markers shows 0 and 1 and hides 2 to 4. Counts above the marker
    /// total just show them all.
    /// </summary>
    public void ResetPlayScore(int PlayerBlueScore,int PlayerRedScore)
    {
        for (int i = 0; i < Blue_Score_List.Count; i++)
        {
            if (i < PlayerBlueScore)
            {
                Blue_Score_List[i].SetActive(true);
            }
            else
            {
                Blue_Score_List[i].SetActive(false);
            }
        }

        for (int i = 0; i < Red_Score_List.Count; i++)
        {
            if (i < PlayerRedScore)
            {
                Red_Score_List[i].SetActive(true);
            }
            else
            {
                Red_Score_List[i].SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Redraws one side's portrait row so it shows only the characters from index useCharacter
    /// onward, shifted to the first slot. With four characters and useCharacter 1, slots 0 to 2
    /// show list entries 1 to 3 and slot 3 is hidden. playerSide must be blue or red, since no
    /// other value selects a list.
    /// </summary>
    public void SetNextPlayCharacter(GamePlayManager.PlayerID playerSide, int useCharacter, List<GamePlayCharacterInfo> list)
    {
        List<GameObject> CharacterList = null;

        if (playerSide == GamePlayManager.PlayerID.blue)
        {
            CharacterList = Blue_CharacterList;
        }
        else if(playerSide == GamePlayManager.PlayerID.red)
        {
            CharacterList = Red_CharacterList;
        }
        TableCharacterInfo info;
        for (int i = 0, listIndex = useCharacter; i < CharacterList.Count; i++, listIndex++)
        {

            // The test counts remaining characters rather than comparing listIndex, so listIndex
            // never reaches list.Count inside this branch.
            if(i < (list.Count - useCharacter))
            {
                info = TableManager.instance.CharacterList[list[listIndex].characterNo];
                CharacterList[i].SetActive(true);
                CharacterList[i].transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(info.UI);
            }
            else
            {
                CharacterList[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// Shows the final result: the round score highlights are hidden, markers lit to the final
    /// scores and the win/lose banners set, with the side not defeated marked as the winner.
    /// </summary>
    public void EndGame(GamePlayManager.PlayerID defeatPlayerID, int PlayerBlueScore, int PlayerRedScore)
    {
        Pop_GameResult.SetActive(true);
        Result_RedScore.SetActive(false);
        Result_BlueScore.SetActive(false);

        for (int i = 0; i < PlayerBlueScore; i++)
        {
            Blue_Score_List[i].SetActive(true);
        }
        for (int i = 0; i <PlayerRedScore; i++)
        {
            Red_Score_List[i].SetActive(true);
        }
        if (defeatPlayerID == GamePlayManager.PlayerID.red)
        {
            Result_RedWin.SetActive(false);
            Result_BlueWin.SetActive(true);
            Result_RedLose.SetActive(true);
            Result_BlueLose.SetActive(false);
        }
        else if (defeatPlayerID == GamePlayManager.PlayerID.blue)
        {
            Result_RedWin.SetActive(true);
            Result_BlueWin.SetActive(false);
            Result_RedLose.SetActive(false);
            Result_BlueLose.SetActive(true);
        }
    }

    /// <summary>
    /// Hides only the result popup, leaving score markers and banners as they were for the next
    /// time it opens.
    /// </summary>
    public void DisableGameResult()
    {
        Pop_GameResult.SetActive(false);
    }

    /// <summary>
    /// Starts the HP animation for one side, stopping any animation already running for it first,
    /// so two coroutines never write the same trailing slider at once.
    /// </summary>
    public void SetPlayerHP(GamePlayManager.PlayerID playerID, float hp)
    {
        if (playerID == GamePlayManager.PlayerID.red)
        {
            if (HPBarCoroutineRed != null)
            {
                StopCoroutine(HPBarCoroutineRed);
            }

            HPBarCoroutineRed = StartCoroutine(
                HPGauge(HP_Red, HP_Red2, hp
        ));
        }
        else if (playerID == GamePlayManager.PlayerID.blue)
        {
            if (HPBarCoroutineBlue != null)
            {
                StopCoroutine(HPBarCoroutineBlue);
            }
            HPBarCoroutineBlue = StartCoroutine(
                HPGauge(HP_Blue, HP_Blue2, hp
        ));
        }
    }

    /// <summary>
    /// Moves the main bar to hp at once and, when HP dropped, drains the trailing bar down to it
    /// over one second of game time. When HP rose, the trailing bar snaps up and the coroutine
    /// ends.
    /// </summary>
    private IEnumerator HPGauge(Slider HPBar, Slider HPBar2, float hp)
    {
        float waitTime = 0f;
        float time = 1f;

        HPBar.value = hp;
        if (HPBar2.value < hp)
        {
            HPBar2.value = hp;
            yield break;
        }
        // Rate per second of game time for the trailing bar: from 0.8 to 0.5 over a time of 1
        // gives 0.3 per second.
        float diff = (HPBar2.value - hp) / time;
        // Elapsed time is measured from TimeManager's game time between steps, so the drain
        // follows that clock rather than the fixed wait length; WaitForSeconds also uses scaled
        // time, so the loop does not advance while Time.timeScale is zero during pause.
        float checkTime = TimeManager.instance.GetGameTime();
        while (true)
        {
            yield return new WaitForSeconds(0.016666f);
            float tempTime = TimeManager.instance.GetGameTime() - checkTime;
            checkTime = TimeManager.instance.GetGameTime();
            waitTime += tempTime;
            HPBar2.value -= (diff) * tempTime;
            // The clamp stops an uneven step from pushing the trailing bar below the real HP.
            if (HPBar2.value < hp)
            {
                HPBar2.value = hp;
            }
            if (waitTime >= time)
            {
                break;
            }
        }
        // Ends exactly on hp in case the accumulated steps did not land on it.
        HPBar2.value = hp;
    }

    public void SetStartCount(string txt)
    {
        StartCount.text = txt;
    }

    /// <summary>
    /// Writes the cooldown fill for one side, choosing the PVE image in Battle, TagMatch and
    /// WorldTour and the PVP image in any other mode, matching the panels InitPlay shows.
    /// </summary>
    public void SetSkillCoolTime(GamePlayManager.PlayerID playerID, float fillAmount)
    {
        Image fillImage = null;
        if(playerID == GamePlayManager.PlayerID.blue)
        {
            if(GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_Battle ||
                GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch ||
                GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour
                )
            {
                fillImage = Skill_CoolTimeBlue_PVE;
            }
            else
            {
                fillImage = Skill_CoolTimeBlue;
            }
        }
        else if (playerID == GamePlayManager.PlayerID.red)
        {
            if (GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_Battle ||
                GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_TagMatch ||
                GameManager.instance.GetGameMode() == GameManager.GameMode.Mode_WorldTour
                )
            {
                fillImage = Skill_CoolTimeRed_PVE;
            }
            else
            {
                fillImage = Skill_CoolTimeRed;
            }
        }
        fillImage.fillAmount = fillAmount;
    }

    /// <summary>
    /// Each call starts its own coroutine, so several damage numbers can be on screen at once, up
    /// to the pool size before new objects are created.
    /// </summary>
    public void SetDamageUI(GamePlayManager.PlayerID playerID, float damage, Vector3 hitPos )
    {
        StartCoroutine(ShowDamageUI(playerID, damage, hitPos));
    }


    /// <summary>
    /// Takes a pooled damage text, places it over the hit point, sets the number, plays its alpha
    /// and scale tweens and returns it to the pool after one second of game time.
    /// </summary>
    private IEnumerator ShowDamageUI(GamePlayManager.PlayerID playerID, float damage, Vector3 hitPos)
    {
        float waitTime = 0f;
        float time = 1f;

        List<GameObject> damageUIList;

        GameObject damageUI = null;

        if (playerID == GamePlayManager.PlayerID.blue)
        {
            // An empty pool gets one fresh clone so the front entry below always exists; the clone
            // is kept and later returned, so the pool grows to match the peak number of damage
            // numbers shown at once.
            if(DamageUIBlueList.Count == 0)
            {
                GameObject newUI = GameObject.Instantiate(DamageUIBlue);
                newUI.transform.SetParent(DamageUIBlue.transform.parent);
                newUI.transform.localScale = DamageUIBlue.transform.localScale;
                DamageUIBlueList.Add(newUI);
            }

            damageUIList = DamageUIBlueList;
        }
        else
        {
            if(DamageUIRedList.Count == 0)
            {
                GameObject newUI = GameObject.Instantiate(DamageUIRed);
                newUI.transform.SetParent(DamageUIRed.transform.parent);
                newUI.transform.localScale = DamageUIRed.transform.localScale;
                DamageUIRedList.Add(newUI);
            }

            damageUIList = DamageUIRedList;
        }

        // Removing the entry from the pool while it is shown keeps another hit from reusing it
        // mid-display.
        damageUI = damageUIList[0];
        damageUIList.RemoveAt(0);


        // Projects the world hit position to screen pixels with the main camera, then back into
        // the UI camera's world space, and uses this HUD's z so the text sits on the UI plane.
        Vector3 DamageUIPos = UIManager.instance.GetUICamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(hitPos));
        DamageUIPos.z = gameObject.transform.position.z;
        damageUI.transform.position = DamageUIPos;
        damageUI.SetActive(true);
        // The damage is shown with float ToString, so fractional values appear with their
        // decimals.
        damageUI.GetComponent<Text>().text = damage.ToString();

        // Both tweens are played from the start; the object must carry TweenCurveUITextAlpha and
        // TweenCurveScale components, as the template does for its clones.
        TweenCurveUITextAlpha curveText = damageUI.GetComponent<TweenCurveUITextAlpha>();
        curveText.Play(true);

        TweenCurveScale curveScale = damageUI.GetComponent<TweenCurveScale>();
        curveScale.Play(true);
        
        float checkTime = 0F;
        checkTime = TimeManager.instance.GetGameTime();
        // Waits one second of TimeManager game time using the same step-and-measure loop as
        // HPGauge.
        while (true)
        {
            yield return new WaitForSeconds(0.016666f);
            float tempTime = TimeManager.instance.GetGameTime() - checkTime;
            checkTime = TimeManager.instance.GetGameTime();
            waitTime += tempTime;
            if (waitTime >= time)
            {
                break;
            }
        }
        // Returned to the back of the pool still active, so the next show picks the oldest
        // returned object.
        damageUIList.Add(damageUI);
    }

    /// <summary>
    /// Shows the revive popup and passes the type and callback to its UIPopup_Revive component; the
    /// popup is activated before SetInfo so the component is set up on an active object.
    /// </summary>
    public void OpenPopupRevive(int type, Action<int> result)
    {
        Pop_GameRevive.SetActive(true);
        Pop_GameRevive.GetComponent<UIPopup_Revive>().SetInfo(type,result);
    }
}
