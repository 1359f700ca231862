/*
 * Fills a card with a weapon's icon and localized name, both looked up in TableManager by weapon
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICardWeapon : MonoBehaviour {

    //UI
    [SerializeField] private Image Icon;
    [SerializeField] private Text NameText;

    public void SetInfo(int weaponNo) {
        Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetWeaponUI(weaponNo));

        LanguageInfo str = MonoBehaviourSingleton<TableManager>.instance.GetWeaponName(weaponNo);
        if (str != null) {
            NameText.text = str.Text;
            NameText.fontSize = str.FontSize;
        } else {
            // The fallback keeps whatever font size the text already had.
            NameText.text = "no data";
        }
    }
}
