/*
 * Shows a message picked by a language-table code and sends the player's button choice back
 * through a stored callback. Open fills the text, chooses which button group is active and keeps
 * the callback. OnOK and OnCancel close the popup and pass 1 or 0 to the callback from the latest
 * Open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPopup_Notice : UIPopup
{
    [SerializeField] Text notice;
    [SerializeField] GameObject OKOnly;
    [SerializeField] GameObject OKCancel;

    Action<int> callbackResult;

    // Use this for initialization
    private void Start()
    {
        // GetComponentsInChildren skips inactive objects by default, so a Text_Title that is
        // inactive when Start runs keeps its text.
        Transform[] children = transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            Debug.Log("提示="+children[i].name);
            if (children[i].name=="Text_Title")
            {
                children[i].GetComponent<Text>().text = "提示";
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Open(UIPopupOKStype type, int stringCode, Action<int> callback = null)
    {
        // The word is looked up for the current language; a null result shows the fixed fallback
        // text instead.
        var word = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(stringCode,MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
        if (word != null)
        {
            notice.text = word.Text;
            notice.fontSize = word.FontSize;
        }
        else
        {
            notice.text = "no data";
        }

        if (type == UIPopupOKStype.OKOnly)
        {
            OKOnly.SetActive(true);
            OKCancel.SetActive(false);
        }
        else if (type == UIPopupOKStype.OKCancel)
        {
            OKOnly.SetActive(false);
            OKCancel.SetActive(true);
        }

        // Replaces any earlier callback, so only the caller of the latest Open is answered. A null
        // callback is allowed and simply reports nothing.
        callbackResult = callback;
    }

    public void OnOK()
    {
        // The popup is closed before the callback runs. OK reports 1.
        OnClosePopup();
        if (callbackResult != null)
        {
            callbackResult(1);
        }
    }

    public void OnCancel()
    {
        // Cancel reports 0 after closing.
        OnClosePopup();
        if (callbackResult != null)
        {
            callbackResult(0);
        }
    }
}
