/*
 * Upgrade page that shows its weapon and skill parts on every enable and refreshes the weapon
 * part. Init sets up both parts, and OnMessage forwards each message only to the skill part.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterUpgrade : MonoBehaviour
{
    public void Init()
    {
        WeaponUpgrade.Init();
        Skill.Init();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        WeaponUpgrade.gameObject.SetActive(true);
        Skill.gameObject.SetActive(true);

        WeaponUpgrade.SetInfo();
    }



    public void OnMessage(UIMessage message)
    {
        Skill.OnMessage(message);
    }

    //UI
    [SerializeField]
    UIWeaponUpgradePart WeaponUpgrade;
    [SerializeField]
    UISkillPart Skill;
}
