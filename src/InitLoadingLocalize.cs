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

        LanguageType eInitLanguage = LanguageType.ZH_chs;        // 기본 언어 

        // Generic Chinese maps to traditional: a device reporting SystemLanguage.Chinese gets
        // ZH_cht, while an Italian device matches no branch and keeps ZH_chs.
        if (Application.systemLanguage == SystemLanguage.Korean)
            eInitLanguage = LanguageType.KOR;
        else if (Application.systemLanguage == SystemLanguage.English)
            eInitLanguage = LanguageType.ENG;
        else if (Application.systemLanguage == SystemLanguage.French)
            eInitLanguage = LanguageType.FR;
        else if (Application.systemLanguage == SystemLanguage.Spanish)
            eInitLanguage = LanguageType.ES;
        else if (Application.systemLanguage == SystemLanguage.German)
            eInitLanguage = LanguageType.DE;
        else if (Application.systemLanguage == SystemLanguage.Chinese)
            eInitLanguage = LanguageType.ZH_cht;
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            eInitLanguage = LanguageType.ZH_chs;
        else if (Application.systemLanguage == SystemLanguage.Russian)
            eInitLanguage = LanguageType.RU;
        else if (Application.systemLanguage == SystemLanguage.Japanese)
            eInitLanguage = LanguageType.JA;
        else if (Application.systemLanguage == SystemLanguage.Arabic)
            eInitLanguage = LanguageType.AR_XA;
        else if (Application.systemLanguage == SystemLanguage.Vietnamese)
            eInitLanguage = LanguageType.VI;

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
