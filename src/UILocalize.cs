/*
 * Registers with LocalizeManager in Awake, then on Start and on any later SetLanguage call copies
 * the table entry's text and font size for WordCode into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;
public class UILocalize : MonoBehaviour
{
    public int WordCode;
    void Awake()
    {
        LocalizeManager.instance.AddItem(this);
    }
    void Start()
    {
        SetLanguage(GameManager.instance.GetLanguageType);
    }

    void Update()
    {

    }

    public void SetLanguage(LanguageType language)
    {
        LanguageInfo ilanguageInfo = TableManager.instance.GetLanguageWord(WordCode,language);
        // A missing table entry leaves the current text and size unchanged.
        if(ilanguageInfo != null)
        {
            if(GetComponent<Text>() != null)
            {
                GetComponent<Text>().text = ilanguageInfo.Text;
                GetComponent<Text>().fontSize = ilanguageInfo.FontSize;
            }
            else
            {
                Debug.LogError("SetLanguage Get Text is Null");
            }
        }
    }
}
