/*
 * Shows the outcome of a card purchase. OpenCard moves the UI manager's shared background under
 * this popup and fills the result item. It then picks an AnimType from the item type and whether
 * the item is newly acquired, fills the matching panel and plays that panel's roulette clip.
 * OnStartAttach sends the result item toward itemTweenTarget, and its AttachFinish callback adds
 * the received count to the stored amount and redraws that gauge. OnFinish hands back the
 * background and the borrowed ninja, closes the popup and runs the finish callback; both depend on
 * fields that OpenCard sets, so it must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_BuyCardItem : UIPopup
{
    [SerializeField]
    private GameObject roullet;

    [SerializeField]
    private GameObject resultItem;

    [SerializeField]
    private GameObject character;

    [SerializeField]
    private Text characterName;

    [SerializeField]
    private Text characterHP;

    [SerializeField]
    private GameObject characterLv;

    [SerializeField]
    private Text characterUpgradeAmount;

    [SerializeField]
    private Image characterUpgradeGuage;

    [SerializeField]
    private Text weaponName;

    [SerializeField]
    private Image weaponIcon;

    [SerializeField]
    private GameObject weaponLv;

    [SerializeField]
    private Text weaponUpgradeAmount;

    [SerializeField]
    private Image weaponUpgradeGuage;

    [SerializeField]
    private GameObject skillPart;

    [SerializeField]
    private Text skillName;

    [SerializeField]
    private Image skillIcon;

    [SerializeField]
    private GameObject skillLv;

    [SerializeField]
    private Text skillUpgradeAmount;

    [SerializeField]
    private Image skillUpgradeGuage;

    [SerializeField]
    private GameObject new_characterBase;

    [SerializeField]
    private Text new_characterName;

    [SerializeField]
    private Text newSkillName;

    [SerializeField]
    private Text newSkillDesc;

    [SerializeField]
    private Text onlySkillName;

    [SerializeField]
    private Image onlySkillIcon;

    [SerializeField]
    private GameObject onlySkillLv;

    [SerializeField]
    private Text onlySkillUpgradeAmount;

    [SerializeField]
    private Image onlySkillUpgradeGuage;

    /// <summary>
    /// Star objects for each level row, taken by Awake from the children of the matching level
    /// container in child order. OpenCard switches indices 0 to 4, so each container needs at least
    /// five children.
    /// </summary>
    private List<GameObject> characterLvStarList = new List<GameObject>();

    private List<GameObject> weaponLvStarList = new List<GameObject>();

    private List<GameObject> skillLvStarList = new List<GameObject>();

    private List<GameObject> onlySkillLvStarList = new List<GameObject>();

    /// <summary>
    /// Object that OnStartAttach sends the result item to; OpenCard leaves it null for gem, gold,
    /// new character and new skill results, so no attach runs for them.
    /// </summary>
    private GameObject itemTweenTarget;

    /// <summary>
    /// Result kind picked in OpenCard; AttachFinish reads it to choose which counter and gauge to
    /// update.
    /// </summary>
    private AnimType animType = AnimType.character;

    /// <summary>
    /// Current counts and the text of the amount needed for the next level, kept so AttachFinish
    /// can redraw the gauges. Each max string is either "MAX" or a number, and AttachFinish turns
    /// the number back into a value with float.Parse.
    /// </summary>
    private int characterAmount;

    private string characterAmountMax;

    private int weaponAmount;

    private string weaponAmountMax;

    private int skillAmount;

    private string skillAmountMax;

    /// <summary>
    /// Ninja taken from NinjaList in OpenCard and handed back in OnFinish.
    /// </summary>
    private GameObject createNinja;

    /// <summary>
    /// Callback given to OpenCard and run last in OnFinish.
    /// </summary>
    private Action closePopup;

    private enum AnimType
    {
        character,
        weapon,
        skill,
        newskill,
        onlyskill,
        gem,
        gold,
        new_character
    }

    /// <summary>
    /// Collects the level star objects so OpenCard can switch them on and off by index.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < this.characterLv.transform.childCount; i++)
        {
            this.characterLvStarList.Add(this.characterLv.transform.GetChild(i).gameObject);
        }

        for (int j = 0; j < this.weaponLv.transform.childCount; j++)
        {
            this.weaponLvStarList.Add(this.weaponLv.transform.GetChild(j).gameObject);
        }

        for (int k = 0; k < this.skillLv.transform.childCount; k++)
        {
            this.skillLvStarList.Add(this.skillLv.transform.GetChild(k).gameObject);
        }

        for (int l = 0; l < this.onlySkillLv.transform.childCount; l++)
        {
            this.onlySkillLvStarList.Add(this.onlySkillLv.transform.GetChild(l).gameObject);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Sets up the popup for one purchase result; each branch below fills one panel, plays one
    /// roulette clip and returns. An item type that matches none of the five cases leaves animType
    /// at character, characterNo at 0 and no tween target, so the character panel is filled for
    /// character 0.
    /// </summary>
    public void OpenCard(FindChestInfo ItemInfo, Action finish)
    {
        this.closePopup = finish;
        // The shared background is moved under this popup and placed first among its siblings so
        // it draws behind the result panels; OnFinish moves it back.
        GameObject backGround = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
        backGround.transform.SetParent(gameObject.transform);
        backGround.SetActive(true);
        backGround.transform.SetSiblingIndex(0);
        backGround.GetComponent<Animation>().Play("UI_BG_Transition_Open_01");
        // Reset on every call, since a previous result may have left a target and a kind behind.
        this.itemTweenTarget = null;
        int characterNo = 0;
        this.animType = AnimType.character;
        if (ItemInfo.ItemType == GameObjectType.character)
        {
            this.resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(ItemInfo.ItemType, ItemInfo.Item, ItemInfo.Amount);
            characterNo = ItemInfo.Item;
            // A character the player already owns gets the character panel and a tween to the
            // character slot; a newly acquired one gets the new-character panel and no tween.
            if (!ItemInfo.isNewAccuire)
            {
                this.animType = AnimType.character;
                this.itemTweenTarget = this.character;
            }
            else
            {
                this.animType = AnimType.new_character;
            }
        }
        else if (ItemInfo.ItemType == GameObjectType.weapon)
        {
            this.animType = AnimType.weapon;
            this.resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(ItemInfo.ItemType, ItemInfo.Item, ItemInfo.Amount);
            // CharacterNo.
            characterNo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterNoByWeapon(ItemInfo.Item);
            // The weapon's owner is looked up so that character's panel is shown, with the weapon
            // icon as the tween target.
            this.itemTweenTarget = this.weaponIcon.gameObject;
        }
        else if (ItemInfo.ItemType == GameObjectType.skill)
        {
            this.resultItem.GetComponent<UIRoulettItem>().SetInfoCharacter(ItemInfo.ItemType, ItemInfo.Item, ItemInfo.Amount);
            if (ItemInfo.isNewAccuire)
            {
                this.animType = AnimType.newskill;
            }
            else
            {
                // characterNo.
                characterNo = Immortal<UserDataManager>.instance.GetSkillAttachCharacter(ItemInfo.Item);
                // A skill attached to some character uses the full character panel; a result of -1
                // or lower means it is on no character, so it gets the skill-only panel.
                if (characterNo > -1)
                {
                    this.animType = AnimType.skill;
                    this.itemTweenTarget = this.skillIcon.gameObject;
                }
                else
                {
                    this.animType = AnimType.onlyskill;
                    this.itemTweenTarget = this.onlySkillIcon.gameObject;
                }
            }
        }
        else if (ItemInfo.ItemType == GameObjectType.gem)
        {
            this.animType = AnimType.gem;
            this.resultItem.GetComponent<UIRoulettItem>().SetInfoGoldGem(ItemInfo.Item, ItemInfo.Amount, ItemInfo.goods);
        }
        else if (ItemInfo.ItemType == GameObjectType.gold)
        {
            this.animType = AnimType.gold;
            this.resultItem.GetComponent<UIRoulettItem>().SetInfoGoldGem(ItemInfo.Item, ItemInfo.Amount, ItemInfo.goods);
        }

        Debug.Log("Anim Type " + animType);

        // These three share the character panel, which also shows the character's weapon and first
        // skill.
        if (this.animType == AnimType.character || this.animType == AnimType.weapon || this.animType == AnimType.skill)
        {
            this.roullet.GetComponent<Animation>().Play("UI_CardBuy_Ninja_01");
            // When the player has no record for this character, the panel texts are left as they
            // were, but the ninja below is still created.
            UserCharacterInfo usercharacterinfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterNo);
            if (usercharacterinfo != null)
            {
                var characterInfo = MonoBehaviourSingleton<TableManager>.instance.CharacterList[characterNo];
                List<TableWeaponInfo> weaponList = MonoBehaviourSingleton<TableManager>.instance.WeaponList[characterInfo.WeaponNo];
                List<TableCharacterUpgradeInfo> characterUpgradeList = MonoBehaviourSingleton<TableManager>.instance.CharacterUpgradeList[characterNo];
                int characterlv = usercharacterinfo.lv;
                LanguageInfo characterNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(characterNo);
                if (characterNameInfo != null)
                {
                    this.characterName.text = characterNameInfo.Text;
                    this.characterName.fontSize = characterNameInfo.FontSize;
                }
                else
                {
                    this.characterName.text = "no data";
                }

                this.characterHP.text = "HP : " + MonoBehaviourSingleton<NinjaList>.instance.GetNinjaHP(characterNo, characterlv).ToString();
                // Shows level minus one stars, at most five: level 3 turns on stars 0 and 1 and
                // turns off 2 to 4, and level 1 shows none.
                for (int i = 0; i < 5; i++)
                {
                    if (i < characterlv - 1)
                    {
                        this.characterLvStarList[i].SetActive(true);
                    }
                    else
                    {
                        this.characterLvStarList[i].SetActive(false);
                    }
                }

                // Only the row for the bought item starts from ItemInfo.currentAmount; the other
                // rows show the stored user amounts. AttachFinish later adds the received count to
                // this value.
                if (this.animType == AnimType.character)
                {
                    this.characterAmount = ItemInfo.currentAmount;
                }
                else
                {
                    this.characterAmount = usercharacterinfo.amount;
                }

                // The upgrade list is indexed by the current level to get the amount needed for
                // the next one, so a level at or past the list length shows MAX with a full gauge.
                // Example: level 2 with a row 2 upgrade amount of 20 and 10 held shows 10/20 and
                // fills the gauge to 0.5.
                if (characterlv >= characterUpgradeList.Count)
                {
                    this.characterUpgradeAmount.text = characterAmount + "/MAX";
                    this.characterUpgradeGuage.fillAmount = 1f;
                    this.characterAmountMax = "MAX";
                }
                else
                {
                    var maxAmount = characterUpgradeList[characterlv].UpgradeAmount;
                    this.characterUpgradeAmount.text = characterAmount + "/" + maxAmount.ToString();
                    // A count above the needed amount gives a ratio over 1, which Image.fillAmount
                    // clamps to a full gauge.
                    this.characterUpgradeGuage.fillAmount = (float)characterAmount / (float)maxAmount;
                    this.characterAmountMax = maxAmount.ToString();
                }

                int weaponlv = usercharacterinfo.weaponLv;
                LanguageInfo weaponNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetWeaponName(characterInfo.WeaponNo);
                if (weaponNameInfo != null)
                {
                    this.weaponName.text = weaponNameInfo.Text;
                    this.weaponName.fontSize = weaponNameInfo.FontSize;
                }
                else
                {
                    weaponName.text = "no data";
                }

                this.weaponIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetWeaponUI(characterInfo.WeaponNo));
                for (int j = 0; j < 5; j++)
                {
                    if (j < weaponlv - 1)
                    {
                        this.weaponLvStarList[j].SetActive(true);
                    }
                    else
                    {
                        this.weaponLvStarList[j].SetActive(false);
                    }
                }

                if(this.animType == AnimType.weapon)
                {
                    this.weaponAmount = ItemInfo.currentAmount;
                } else
                {
                    this.weaponAmount = usercharacterinfo.weaponAmount;
                }

                // Same level-indexed lookup as the character row, this time against the weapon's
                // upgrade list.
                if (weaponlv >= weaponList.Count)
                {
                    this.weaponUpgradeAmount.text = weaponAmount + "/MAX";
                    this.weaponUpgradeGuage.fillAmount = 1f;
                    this.weaponAmountMax = "MAX";
                }
                else
                {
                    int maxAmount = weaponList[weaponlv].UpgradeAmount;
                    this.weaponUpgradeAmount.text = weaponAmount + "/" + maxAmount.ToString();
                    this.weaponUpgradeGuage.fillAmount = (float)weaponAmount / (float)maxAmount;
                    this.weaponAmountMax = maxAmount.ToString();
                }

                // Only the first skill slot is shown, and a value of zero or below hides the skill
                // part. If the skill is set but has no user record, the part stays visible with
                // its previous texts.
                if (usercharacterinfo.skill01 > 0)
                {
                    this.skillPart.SetActive(true);
                    UserSkillInfo userSkillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(usercharacterinfo.skill01);
                    if (userSkillInfo != null)
                    {
                        int skilllv = userSkillInfo.lv;
                        List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[usercharacterinfo.skill01];
                        LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(usercharacterinfo.skill01);
                        if (skillNameInfo != null)
                        {
                            this.skillName.text = skillNameInfo.Text;
                            this.skillName.fontSize = skillNameInfo.FontSize;
                        }
                        else
                        {
                            this.skillName.text = "no data";
                        }

                        this.skillIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(usercharacterinfo.skill01));
                        for (int k = 0; k < 5; k++)
                        {
                            if (k < skilllv - 1)
                            {
                                this.skillLvStarList[k].SetActive(true);
                            }
                            else
                            {
                                this.skillLvStarList[k].SetActive(false);
                            }
                        }

                        if(this.animType == AnimType.skill)
                        {
                            this.skillAmount = ItemInfo.currentAmount;
                        } else
                        {
                            this.skillAmount = userSkillInfo.amount;
                        }


                        if (skilllv >= skillList.Count)
                        {
                            this.skillUpgradeAmount.text = skillAmount + "/MAX";
                            this.skillUpgradeGuage.fillAmount = 1f;
                            this.skillAmountMax = "MAX";
                        }
                        else
                        {
                            int maxAmount = skillList[skilllv].UpgradeAmount;
                            this.skillUpgradeAmount.text = skillAmount + "/" + maxAmount.ToString();
                            this.skillUpgradeGuage.fillAmount = (float)skillAmount / (float)maxAmount;
                            this.skillAmountMax = maxAmount.ToString();
                        }
                    }
                }
                else
                {
                    this.skillPart.SetActive(false);
                }
            }

            // The ninja is borrowed from NinjaList, placed at the centre of the character slot,
            // scaled by 150 on x and y, and its own Animation is disabled. Each sprite renderer
            // moves to the UI layer and the ui sorting layer, and its order is raised by 10.
            // Adding the same amount to every renderer keeps their order relative to each other.
            this.createNinja = MonoBehaviourSingleton<NinjaList>.instance.GetNinja(characterNo);
            this.createNinja.transform.SetParent(this.character.transform);
            this.createNinja.transform.localPosition = Vector3.zero;
            this.createNinja.transform.localScale = new Vector3(150, 150, 1);
            this.createNinja.SetActive(true);
            this.createNinja.GetComponent<Animation>().enabled = false;
            SpriteRenderer[] renderers = createNinja.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.sortingOrder = renderer.sortingOrder + 10;
                renderer.gameObject.layer = LayerMask.NameToLayer("UI");
                renderer.sortingLayerID = SortingLayer.NameToID("ui");
            }

            return;
        }

        // A new skill shows only its name and the description from its first table row in the
        // current language. It sets no tween target, so OnStartAttach does nothing.
        if (this.animType == AnimType.newskill)
        {
            this.roullet.GetComponent<Animation>().Play("UI_CardBuy_NewSkill_01");
            List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[ItemInfo.Item];
            LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(ItemInfo.Item);
            if (skillNameInfo != null)
            {
                this.newSkillName.text = skillNameInfo.Text;
                this.newSkillName.fontSize = skillNameInfo.FontSize;
            }
            else
            {
                this.newSkillName.text = "no data";
            }

            LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(skillList[0].Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (desc != null)
            {
                this.newSkillDesc.text = desc.Text;
                this.newSkillDesc.fontSize = desc.FontSize;
            }
            else
            {
                this.newSkillDesc.text = "no data";
            }

            return;
        }

        // A new character shows only its name, with no tween target.
        if (this.animType == AnimType.new_character)
        {
            this.roullet.GetComponent<Animation>().Play("UI_CardBuy_NewCharacter_01");
            LanguageInfo characterNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(ItemInfo.Item);
            if (characterNameInfo != null)
            {
                this.new_characterName.text = characterNameInfo.Text;
                this.new_characterName.fontSize = characterNameInfo.FontSize;
            }
            else
            {
                this.new_characterName.text = "no data";
            }

            return;
        }

        // Unlike the skill branch, the skill-only panel starts from the stored user amount instead
        // of ItemInfo.currentAmount, and it reuses skillAmount and skillAmountMax. If the player
        // has no record of the skill, only the clip plays.
        if (this.animType == AnimType.onlyskill)
        {
            this.roullet.GetComponent<Animation>().Play("UI_CardBuy_OnlySkill_01");
            UserSkillInfo userSkillInfo = Immortal<UserDataManager>.instance.GetSkillInfo(ItemInfo.Item);
            if (userSkillInfo != null)
            {
                int currentlv = userSkillInfo.lv;
                List<TableSkillInfo> skillList = MonoBehaviourSingleton<TableManager>.instance.SkillList[ItemInfo.Item];
                LanguageInfo skillNameInfo = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(ItemInfo.Item);
                if (skillNameInfo != null)
                {
                    this.onlySkillName.text = skillNameInfo.Text;
                    this.onlySkillName.fontSize = skillNameInfo.FontSize;
                }
                else
                {
                    this.onlySkillName.text = "no data";
                }

                this.onlySkillIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(ItemInfo.Item));
                for (int i = 0; i < 5; i++)
                {
                    if (i < currentlv - 1)
                    {
                        this.onlySkillLvStarList[i].SetActive(true);
                    }
                    else
                    {
                        this.onlySkillLvStarList[i].SetActive(false);
                    }
                }

                this.skillAmount = userSkillInfo.amount;

                if (currentlv >= skillList.Count)
                {
                    this.onlySkillUpgradeAmount.text = userSkillInfo.amount + "/MAX";
                    this.onlySkillUpgradeGuage.fillAmount = 1f;
                    this.skillAmountMax = "MAX";
                }
                else
                {
                    int maxAmount = skillList[currentlv].UpgradeAmount;
                    this.onlySkillUpgradeAmount.text = userSkillInfo.amount + "/" + maxAmount.ToString();
                    this.onlySkillUpgradeGuage.fillAmount = (float)userSkillInfo.amount / (float)maxAmount;
                    this.skillAmountMax = maxAmount.ToString();
                }

                return;
            }
        }
    }

    /// <summary>
    /// Starts the result item's attach toward the target chosen in OpenCard and passes AttachFinish
    /// as the callback that takes a count. Does nothing when no target was set.
    /// </summary>
    public void OnStartAttach()
    {
        if (this.itemTweenTarget != null)
        {
            this.resultItem.GetComponent<UIRoulettItem>().StartAttach(this.itemTweenTarget, AttachFinish);
        }
    }

    /// <summary>
    /// Moves the shared background back under the UI manager and hides it, returns the borrowed
    /// ninja, and closes this popup before running the callback from OpenCard.
    /// </summary>
    public void OnFinish()
    {
        GameObject backGround = MonoBehaviourSingleton<UIManager>.instance.GetBGTransition;
        backGround.transform.SetParent(MonoBehaviourSingleton<UIManager>.instance.transform);
        backGround.SetActive(false);
        backGround.transform.SetSiblingIndex(0);
        if (this.createNinja != null)
        {
            MonoBehaviourSingleton<NinjaList>.instance.ReturnNinja(this.createNinja);
        }

        this.OnClosePopup();

        if (this.closePopup != null)
        {
            this.closePopup();
        }
    }

    /// <summary>
    /// Adds the received count to the counter chosen by animType and redraws its text and gauge
    /// from the stored max string. Example: 10 held, max "20" and count 5 give 15/20 and a fill of
    /// 0.75; with max "MAX" they give 15/MAX and a full gauge. New character, new skill, gem and
    /// gold results change nothing.
    /// </summary>
    private void AttachFinish(int count)
    {
        if (this.animType == AnimType.character)
        {
            characterAmount = characterAmount + count;
            characterUpgradeAmount.text = characterAmount + "/" + this.characterAmountMax;
            if (characterAmountMax == "MAX")
            {
                characterUpgradeGuage.fillAmount = 1f;
            }
            else
            {
                characterUpgradeGuage.fillAmount = (float)characterAmount / float.Parse(this.characterAmountMax);
            }
            return;
        }

        if(this.animType == AnimType.weapon)
        {
            weaponAmount = weaponAmount + count;
            weaponUpgradeAmount.text = weaponAmount + "/" + this.weaponAmountMax;
            if (weaponAmountMax == "MAX")
            {
                weaponUpgradeGuage.fillAmount = 1f;
            }
            else
            {
                weaponUpgradeGuage.fillAmount = (float)weaponAmount / float.Parse(this.weaponAmountMax);
            }
            return;
        }

        if (this.animType == AnimType.skill)
        {
            skillAmount = skillAmount + count;
            skillUpgradeAmount.text = skillAmount + "/" + this.skillAmountMax;
            if (skillAmountMax == "MAX")
            {
                skillUpgradeGuage.fillAmount = 1f;
            }
            else
            {
                skillUpgradeGuage.fillAmount = (float)skillAmount / (float.Parse(this.skillAmountMax));
            }
            return;
        }

        // The skill-only panel shares skillAmount and skillAmountMax with the skill row; animType
        // decides which texts are drawn.
        if (this.animType == AnimType.onlyskill)
        {
            skillAmount = skillAmount + count;
            onlySkillUpgradeAmount.text = skillAmount + "/" + this.skillAmountMax;
            if(this.skillAmountMax == "MAX")
            {
                onlySkillUpgradeGuage.fillAmount = 1f;
            } else
            {
                onlySkillUpgradeGuage.fillAmount = (float)skillAmount / float.Parse(this.skillAmountMax);
            }
        }
    }
}
