/*
 * Shows one world tour enemy's character, weapon and skill as icons with rows of level stars.
 * Awake collects the children of each level container, in child order, as that row's stars.
 * SetInfo then loads each sprite from the resource path TableManager returns and lights stars
 * according to the levels in the info record. The star lists are filled in Awake and indexed
 * directly by SetInfo, so SetInfo must not run before Awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIWorldTourCharacter : MonoBehaviour
{
    [SerializeField] Image CharacterIcon;
    [SerializeField] GameObject characterLv;
    [SerializeField] GameObject Weapon;
    [SerializeField] GameObject weaponLv;
    [SerializeField] Image WeaponIcon;
    [SerializeField] GameObject Skill;
    [SerializeField] GameObject skillLv;
    [SerializeField] Image SkillIcon;

    private List<GameObject> characterLvStarList = new List<GameObject>();
    private List<GameObject> weaponLvStarList = new List<GameObject>();
    private List<GameObject> skillLvStarList = new List<GameObject>();

    void Awake()
    {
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

    // Update is called once per frame
    void Update()
    {

    }

    public void SetInfo(TableWorldTourEnemyInfo info)
    {
        // Activating the object here lets a hidden entry reappear as soon as it is given data.
        this.gameObject.SetActive(true);
        CharacterIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetCharacterUI(info.CharacterNo));
        // Level N lights N-1 stars: for CharacterLv 3, indices 0 and 1 are shown and 2 through 4
        // are hidden. The loop always touches indices 0 to 4, so each level container needs at
        // least five children.
        for(int i=0;i<5;i++)
        {
            if(i < info.CharacterLv-1)
            {
                characterLvStarList[i].SetActive(true);
            }
            else
            {
                characterLvStarList[i].SetActive(false);
            }
        }

        WeaponIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetWeaponUI(info.CharacterNo));
        for(int i=0;i<5;i++)
        {
            if(i < info.CharacterWeaponLv-1)
            {
                weaponLvStarList[i].SetActive(true);
            }
            else
            {
                weaponLvStarList[i].SetActive(false);
            }
        }

        // A CharacterSkillType of zero or less hides the whole skill block, and its stars keep
        // whatever state they had before.
        if(info.CharacterSkillType > 0)
        {
            Skill.SetActive(true);
            SkillIcon.sprite = Resources.Load<Sprite>(TableManager.instance.GetSkillUI(info.CharacterSkillType));
            for(int i=0;i<5;i++)
            {
                if(i < info.CharacterSkillLv-1)
                {
                    skillLvStarList[i].SetActive(true);
                }
                else
                {
                    skillLvStarList[i].SetActive(false);
                }
            }
        }
        else
        {
            Skill.SetActive(false);
        }
    }
}
