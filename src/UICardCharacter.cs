/*
 * Fills a card with a character's icon and localized name, both looked up in TableManager by
 * character number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICardCharacter : MonoBehaviour {

    //UI
    [SerializeField] private Image Icon;
    [SerializeField] private Text NameText;

    public void SetInfo(int characterNo) {
        // Resources.Load returns null when no sprite exists at the table path, which leaves the
        // icon blank.
        Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetCharacterUI(characterNo));


        LanguageInfo str = MonoBehaviourSingleton<TableManager>.instance.GetCharacterName(characterNo);
        if (str != null) {
            NameText.text = str.Text;
            NameText.fontSize = str.FontSize;
        } else {
            // The fallback keeps whatever font size the text already had.
            NameText.text = "no data";
        }
    }
}
