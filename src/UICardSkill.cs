/*
 * Fills a card with a skill's icon and localized name, both looked up in TableManager by skill
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICardSkill : MonoBehaviour {

    //UI
    [SerializeField] private Image Icon;
    [SerializeField] private Text NameText;

    public void SetInfo(int skillNo) {
        Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(skillNo));

        LanguageInfo str = MonoBehaviourSingleton<TableManager>.instance.GetSkillName(skillNo);
        if (str != null) {
            NameText.text = str.Text;
            NameText.fontSize = str.FontSize;
        } else {
            // The fallback keeps whatever font size the text already had.
            NameText.text = "no data";
        }
    }
}
