/*
 * Shows the result screen after a character, weapon or skill upgrade. OpenPopup takes the type (1
 * character, 2 weapon, 3 skill) and the item number. It fills the matching page from user data and
 * the tables, marks the level with stars and plays a star effect over the newly earned star.
 * OnStartAttach later hides that effect and reveals the star beneath it, using targetStar as set
 * by OpenPopup. OnFinish hands the shared background transition and any borrowed ninja back to
 * their owners and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPopup_Upgrade : UIPopup
{
    /// <summary>
    /// A single effect object that is moved under whichever star was just earned; it is reparented
    /// on each open rather than copied.
    /// </summary>
    [SerializeField]GameObject upgradeStarEffect;
    //Fisrt Page Parent
    [SerializeField]GameObject characterPart;
    //character part
    [SerializeField]GameObject character;
    [SerializeField]Text characterName;
    [SerializeField]Text characterHP;
    [SerializeField]Text characterHPUp;
    [SerializeField]GameObject characterLv;
    /// <summary>
    /// Star objects for each page, filled in Awake from the children of the level objects in
    /// hierarchy order; the loops in OpenPopup read indices 0 to 4, so each level object needs at
    /// least five children.
    /// </summary>
    List<GameObject> characterLvStarList = new List<GameObject>();
    //Second Page Parent
    [SerializeField]GameObject weaponPart;
    //weapon part
    [SerializeField]Text weaponName;
    [SerializeField]Text weaponName2;
    [SerializeField]Text weaponDamage;
    [SerializeField]Image weaponIcon;
    [SerializeField]GameObject weaponLv;
    List<GameObject> weaponLvStarList = new List<GameObject>();
    //Third Page Parent
    [SerializeField]GameObject skillPart;
    //skill part
    [SerializeField]Text skillName;
    [SerializeField]Text skillDamage;
    [SerializeField]Image skillIcon;
    [SerializeField]GameObject skillLv;
    List<GameObject> skillLvStarList = new List<GameObject>();

    /// <summary>
    /// Ninja borrowed from NinjaList for the character page; OnFinish returns it.
    /// </summary>
    GameObject createNinja;
    /// <summary>
    /// Image of the newest star. It is hidden while the effect plays over it and re-enabled by
    /// OnStartAttach.
    /// </summary>
    Image targetStar;// for effect


    // Use this for initialization
    void Awake () {
        for(int i=0;i<characterLv.transform.childCount;i++)
        {
            characterLvStarList.Add(characterLv.transform.GetChild(i).gameObject);
        }

        for(int i=0;i<weaponLv.transform.childCount;i++)
        {
            weaponLvStarList.Add(weaponLv.transform.GetChild(i).gameObject);
        }

        for(int i=0;i<skillLv.transform.childCount;i++)
        {
            skillLvStarList.Add(skillLv.transform.GetChild(i).gameObject);
        }
    }
    
    void Start()
    {
        
    }
    
    void Update () {
		
	}

    public void OpenPopup(int upgradeType, int upgradeItem)
    {// 1 : character  2 : weapon  3 : skill
        // Background_TransitionAnim
        GameObject BGTransition = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
        // The background transition is a shared object owned by UIManager and is borrowed by
        // parenting it under this popup. Sibling index 0 puts it first, so Unity UI draws it
        // behind the popup's own content.
        BGTransition.transform.SetParent(gameObject.transform);
        BGTransition.SetActive(true);
        BGTransition.transform.SetSiblingIndex(0);
        BGTransition.GetComponent<Animation>().Play("UI_BG_Transition_Open_01");
        // UI Init
        if(upgradeType == 1)
        {
            // Only the page for the chosen type stays active; any type other than 1, 2 or 3 fills
            // no page but still plays the effect and the sound below.
            characterPart.SetActive(true);
            weaponPart.SetActive(false);
            skillPart.SetActive(false);
            GetComponent<Animation>().Play("UI_Upgrade_Ninja_01");
            UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(upgradeItem);

            // Without saved user data for this character, the texts and stars keep their earlier
            // values, but the ninja is still drawn.
            if(userCharacterInfo != null)
            {
                TableCharacterInfo charInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[upgradeItem];
                List<TableWeaponInfo> weaponInfo = MonoBehaviourSingleton<TableManager>.instance.WeaponList[charInfo.WeaponNo];
                List<TableCharacterUpgradeInfo> upgradeList = MonoBehaviourSingleton<TableManager>.instance.CharacterUpgradeList[upgradeItem];

                // Levels start at 1, while the upgrade and star lists start at 0, hence the lv - 1
                // indexing below.
                int lv = userCharacterInfo.lv;
                
                LanguageInfo Name = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(upgradeItem);
                if(Name != null)
                {
                    characterName.text = Name.Text;
                    characterName.fontSize = Name.FontSize;
                } else {
                    characterName.text = "no data";
                }

                // HP is read at index lv - 1, so level 3 reads entry 2.
                characterHP.text = "HP : " +  MonoBehaviourSingleton<NinjaList>.instance.GetNinjaHP(upgradeItem, lv - 1);// from manager

                LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(
                                            upgradeList[lv-1].UpgradeDesc, 
                                            MonoBehaviourSingleton<GameManager>.instance.GetLanguageType
                                            );
                if(desc != null)
                {
                    characterHPUp.text = desc.Text;
                    characterHPUp.fontSize = desc.FontSize;
                } else {
                    characterHPUp.text = "no data";
                }

                // star init
                for(int i=0;i<5;i++)
                {
                    // Stars 0 to lv - 2 are shown, so a level shows one star fewer than its
                    // number: at lv 3, stars 0 and 1 are active and stars 2 to 4 are hidden. Each
                    // image is re-enabled first to undo the hiding from an earlier open.
                    characterLvStarList[i].GetComponent<Image>().enabled = true;
                    if(i < lv - 1)
                    {
                        characterLvStarList[i].SetActive(true);
                    } else {
                        characterLvStarList[i].SetActive(false);
                    }

                    // The last shown star (index lv - 2, which is star 1 at lv 3) is the one just
                    // earned, so its image is hidden and the effect is centred on it. At lv 1 no
                    // index matches, so targetStar and the effect's parent stay as an earlier open
                    // left them.
                    if(i == (lv-2))
                    {
                        characterLvStarList[i].GetComponent<Image>().enabled = false;
                        upgradeStarEffect.transform.SetParent(characterLvStarList[i].transform);
                        upgradeStarEffect.transform.localPosition = Vector3.zero;
                        targetStar = characterLvStarList[i].GetComponent<Image>();
                    }
                }
            }
            // Character Draw
            createNinja = MonoBehaviourSingleton<NinjaList>.instance.GetNinja(upgradeItem);
            createNinja.transform.SetParent(character.transform);
            createNinja.transform.localPosition = Vector3.zero;
            // Fixed scale of 150 on x and y for display under the UI parent; z is kept at 1.
            createNinja.transform.localScale = new Vector3(150f, 150f, 1f);
            createNinja.GetComponent<Animation>().enabled = true;
            createNinja.GetComponent<NinjaAnimation>().Play(0);
            foreach(SpriteRenderer ren in createNinja.GetComponentsInChildren<SpriteRenderer>())
            {
                // Each sprite is raised by 10 in sorting order and moved to the UI layer and the
                // "ui" sorting layer, so it sorts together with the popup's UI.
                ren.sortingOrder += 10;
                ren.gameObject.layer = LayerMask.NameToLayer("UI");

                ren.sortingLayerID = SortingLayer.NameToID("ui");
            }
        } else if(upgradeType == 2){
            characterPart.SetActive(false);
            weaponPart.SetActive(true);
            skillPart.SetActive(false);
            GetComponent<Animation>().Play("UI_Upgrade_Weapon_01");
            UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(upgradeItem);

            if(userCharacterInfo != null)
            {
                TableCharacterInfo charInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[upgradeItem];
                List<TableWeaponInfo> upgradeList = MonoBehaviourSingleton<TableManager>.instance.WeaponList[charInfo.WeaponNo];
                // The weapon page reads weaponLv, not the character's lv, for both the description
                // and the stars.
                int lv = userCharacterInfo.weaponLv;

                // The weapon name is looked up by the character number, while the icon below uses
                // the character's WeaponNo.
                LanguageInfo Name = MonoBehaviourSingleton<TableManager>.instance.GetWeaponName(upgradeItem);
                if(Name != null)
                {
                    weaponName.text = Name.Text;
                    weaponName.fontSize = Name.FontSize;
                    weaponName2.text = Name.Text;
                    weaponName2.fontSize = Name.FontSize;
                } else {
                    weaponName.text = "no data";
                    weaponName2.text = "no data";
                }

                LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(
                                            upgradeList[lv-1].UpgradeDesc, 
                                            MonoBehaviourSingleton<GameManager>.instance.GetLanguageType
                                            );
                if(desc != null)
                {
                    weaponDamage.text = desc.Text;
                    weaponDamage.fontSize = desc.FontSize;
                } else {
                    weaponDamage.text = "no data";
                }

                // Resources.Load returns null when no sprite exists at the path, which leaves the
                // icon without a sprite.
                weaponIcon.sprite = Resources.Load<Sprite>( MonoBehaviourSingleton<TableManager>.instance.GetWeaponUI(charInfo.WeaponNo));

                // star init
                for(int i=0;i<5;i++)
                {
                    // Same star rule as on the character page, driven by the weapon level.
                    weaponLvStarList[i].GetComponent<Image>().enabled = true;
                    if(i < lv - 1)
                    {
                        weaponLvStarList[i].SetActive(true);
                    } else {
                        weaponLvStarList[i].SetActive(false);
                    }
                    
                    if(i == (lv-2))
                    {
                        weaponLvStarList[i].GetComponent<Image>().enabled = false;
                        upgradeStarEffect.transform.SetParent(weaponLvStarList[i].transform);
                        upgradeStarEffect.transform.localPosition = Vector3.zero;
                        targetStar = weaponLvStarList[i].GetComponent<Image>();
                    }
                }
            }

            // weapon Draw
        } else if(upgradeType == 3) {
            characterPart.SetActive(false);
            weaponPart.SetActive(false);
            skillPart.SetActive(true);
            GetComponent<Animation>().Play("UI_Upgrade_Skill_01");
            UserSkillInfo userSkillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(upgradeItem);

            if(userSkillInfo != null)
            {
                int lv = userSkillInfo.lv;
                // Skill descriptions come from the skill's own row list, indexed by skill level -
                // 1.
                List<TableSkillInfo> upgradeList = MonoBehaviourSingleton<TableManager>.instance.SkillList[upgradeItem];

                LanguageInfo Name = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(upgradeItem);
                if(Name != null)
                {
                    skillName.text = Name.Text;
                    skillName.fontSize = Name.FontSize;
                } else {
                    skillName.text = "no data";
                }

                LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(
                                            upgradeList[lv-1].UpgradeDesc,
                                            MonoBehaviourSingleton<GameManager>.instance.GetLanguageType
                                            );
                if(desc != null)
                {
                    skillDamage.text = desc.Text;
                    skillDamage.fontSize = desc.FontSize;
                } else {
                    skillDamage.text = "no data";
                }

                skillIcon.sprite = Resources.Load<Sprite>( MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(upgradeItem));
               
                // star init
                for(int i=0;i<5;i++)
                {
                    // Same star rule again, driven by the skill level.
                    skillLvStarList[i].GetComponent<Image>().enabled = true;
                    if(i < lv - 1)
                    {
                        skillLvStarList[i].SetActive(true);
                    } else {
                        skillLvStarList[i].SetActive(false);
                    }

                    if(i == (lv-2))
                    {
                        skillLvStarList[i].GetComponent<Image>().enabled = false;
                        upgradeStarEffect.transform.SetParent(skillLvStarList[i].transform);
                        upgradeStarEffect.transform.localPosition = Vector3.zero;
                        targetStar = skillLvStarList[i].GetComponent<Image>();
                    }
                }
            }

            // skill Draw
        }

        // The effect is activated for every type; Stop clears any clip still running before the
        // star clip is played.
        upgradeStarEffect.SetActive(true);
        upgradeStarEffect.GetComponent<Animation>().Stop();
        upgradeStarEffect.GetComponent<Animation>().Play("UI_Star_GetStar_01");
        
        // Sound upgradeStar
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Reverses the hiding done in OpenPopup: the effect goes away and the earned star's own image
    /// shows. targetStar is set only inside a star loop, so this needs an earlier open to have set
    /// it.
    /// </summary>
    public void OnStartAttach()
    {
        upgradeStarEffect.SetActive(false);
        targetStar.enabled = true;
    }

    /// <summary>
    /// Undoes the borrowing done in OpenPopup. The transition goes back under UIManager, inactive
    /// and first among its siblings, and the ninja is returned to NinjaList before OnClosePopup
    /// runs.
    /// </summary>
    public void OnFinish()
    {
        // Background_TransitionAnim
        GameObject BGTransition = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
        BGTransition.transform.SetParent(MonoBehaviourSingleton<UIManager>.instance.transform);
        BGTransition.SetActive(false);
        BGTransition.transform.SetSiblingIndex(0);

        // createNinja is set only by the character page and cleared once returned, so a ninja is
        // returned once.
        if(createNinja != null)
        {
            MonoBehaviourSingleton<NinjaList>.instance.ReturnNinja(createNinja);
            createNinja = null;
        }

        OnClosePopup();
    }
}
