/*
 * Sets the caption on this object's Text component to the inspector-set entry that matches the
 * device language. Start maps Application.systemLanguage to a LanguageType, keeping simplified
 * Chinese for any language not listed, then scans the array for that type.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Serializable so the language and text pairs can be edited as an array in the inspector.
/// </summary>
[Serializable]
public class LocalizeInfo
{
    public LanguageType type;
    public string text;
}

public class InitLoadingLocalize : MonoBehaviour {
    [SerializeField]
    private LocalizeInfo[]      text;   

    // Use this for initialization
    void Start () {

        LanguageType eInitLanguage = LanguageType.chinese_hans;        // 기본 언어 

        // Generic Chinese maps to traditional: a device reporting SystemLanguage.Chinese gets
        // chinese_hant, while an Italian device matches no branch and keeps chinese_hans.
        if (Application.systemLanguage == SystemLanguage.Korean)
            eInitLanguage = LanguageType.korean;
        else if (Application.systemLanguage == SystemLanguage.English)
            eInitLanguage = LanguageType.english;
        else if (Application.systemLanguage == SystemLanguage.French)
            eInitLanguage = LanguageType.french;
        else if (Application.systemLanguage == SystemLanguage.Spanish)
            eInitLanguage = LanguageType.spanish;
        else if (Application.systemLanguage == SystemLanguage.German)
            eInitLanguage = LanguageType.german;
        else if (Application.systemLanguage == SystemLanguage.Chinese)
            eInitLanguage = LanguageType.chinese_hant;
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            eInitLanguage = LanguageType.chinese_hans;
        else if (Application.systemLanguage == SystemLanguage.Russian)
            eInitLanguage = LanguageType.russian;
        else if (Application.systemLanguage == SystemLanguage.Japanese)
            eInitLanguage = LanguageType.japanese;
        else if (Application.systemLanguage == SystemLanguage.Arabic)
            eInitLanguage = LanguageType.arabic;
        else if (Application.systemLanguage == SystemLanguage.Vietnamese)
            eInitLanguage = LanguageType.vietnamese;

        // The loop has no break, so if several entries share the language the last one wins. If
        // none match, the Text keeps whatever it already shows.
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i].type == eInitLanguage)
            {
                gameObject.GetComponent<Text>().text = text[i].text;
            }
        }

               


    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
