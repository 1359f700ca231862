/*
 * Shows a skill's name and description when a SkillChange message arrives, and shows the equip
 * button only when the user's data has info for that skill. Both texts come from the first table
 * row for the skill id, translated into the game's current language. The equip button passes the
 * main UI's selected character index to the skill scroll view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISkillPart : MonoBehaviour
{
    [SerializeField]
    Text skillName = null;
    [SerializeField]
    Text skillDesc = null;
    [SerializeField]
    UIScrollView_Skill SkillScrollView = null;
    [SerializeField]
    GameObject empty = null;

    [SerializeField]
    GameObject buttonEquip = null;

    public void Init()
    {
        SkillScrollView.InitList();
    }

    // 착용 버튼 터치
    public void OnSelectSkill()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayButtonClick2();

        SkillScrollView.GetCurrentSelectSkillIndex();
        // The skill is equipped to whichever character is currently selected in the main UI.
        SkillScrollView.EquipSkill(MonoBehaviourSingleton<UIManager>.instance.GetMainUI.GetCurrentSelectCharacterIndex);
    }

    public void OnEnable()
    {
        // The empty indicator is hidden each time this part is enabled.
        empty.SetActive(false);
    }

    public void OnMessage(UIMessage message)
    {
        if(message.messageID == UIMessageDefine.SkillChange)
        {
            // Ids missing from the skill table are ignored, so the previous name, description and
            // button state remain.
            if(MonoBehaviourSingleton<TableManager>.instance.SkillList.ContainsKey(message.param1) == true)
            {
                List<TableSkillInfo> list = MonoBehaviourSingleton<TableManager>.instance.SkillList[message.param1];

                // Only the first entry of the skill's list supplies the name and description keys;
                // an empty list would throw here.
                LanguageInfo name = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(list[0].Name, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (name != null)
                {
                    skillName.text = name.Text;
                    // The font size comes with the translated entry, so it can differ per
                    // language.
                    skillName.fontSize = name.FontSize;
                }
                else
                {
                    // A missing translation shows the placeholder and keeps the previous font
                    // size.
                    skillName.text = "no data";
                }

                LanguageInfo desc = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(list[0].Desc, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (desc != null)
                {
                    skillDesc.text = desc.Text;
                    skillDesc.fontSize = desc.FontSize;
                }
                else
                {
                    skillDesc.text = "no data";
                }


                // The equip button is shown only when the user's data returns info for this skill
                // id.
                if (Immortal<UserDataManager>.instance.GetSkillInfo(message.param1) != null)
                    buttonEquip.SetActive(true);
                else
                    buttonEquip.SetActive(false);
            }
        }
    }
}
