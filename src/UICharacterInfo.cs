/*
 * Shows one character's name, hit points and level stars. The name comes from the language table,
 * with five specific table names swapped for fixed strings. Hit points come from NinjaList for the
 * user's current level, which is 1 when the user has no record. The same level decides how many of
 * five star objects are active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterInfo : MonoBehaviour {

    //UI
    [SerializeField] private Text CharacterName;
    [SerializeField] private Text CharacterHP;
    [SerializeField] private GameObject[] StartTurnOn;


    public void SetCharacterInfo(int characterIndex) {

        TableCharacterInfo characterDt = MonoBehaviourSingleton<TableManager>.instance.CharacterList[characterIndex];
        System.Collections.Generic.List<TableCharacterUpgradeInfo> userCharacterDt = MonoBehaviourSingleton<TableManager>.instance.CharacterUpgradeList[characterIndex];

        LanguageInfo str = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(characterIndex);
        if (str != null) {
            // Only exact, case-sensitive matches are replaced; any other name is shown as stored.
            if (str.Text == "PINGKIE") {
                CharacterName.text = "脉冲泡泡人";
            } else if (str.Text == "SANCHO") {
                CharacterName.text = "山椒";
            } else if (str.Text == "CPT-SPINNER") {
                CharacterName.text = "纺织工人";
            } else if (str.Text == "BAZOOKA BEAR") {
                CharacterName.text = "火箭筒熊";
            } else if (str.Text == "DrillMiner") {
                CharacterName.text = "教练";
            } else {
                CharacterName.text = str.Text;
            }
        }

        // When no name entry exists, both the text and the font size keep their previous values.
        if (str != null) CharacterName.fontSize = str.FontSize;

        // The level used for characters the user has no data for.
        int currentLv = 1;
        UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(characterIndex);
        if (userCharacterInfo != null) {
            currentLv = userCharacterInfo.lv;
        }

        CharacterHP.text = "HP : " + MonoBehaviourSingleton<NinjaList>.instance.GetNinjaHP(characterIndex, currentLv).ToString();

        // Slot i is lit when i < level - 1: level 1 lights none, level 3 lights slots 0 and 1, and
        // level 6 or more lights all five. StartTurnOn needs at least five entries.
        for (int i = 0; i < 5; i++) {
            if (i < currentLv - 1) {
                StartTurnOn[i].SetActive(true);
            } else {
                StartTurnOn[i].SetActive(false);
            }
        }
    }
}
