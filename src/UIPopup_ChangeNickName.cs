/*
 * Edits the player's nickname. Open loads the current name, and Start installs a filter that drops
 * listed symbols as they are typed. OnOK sends the change to the rank service and then keeps or
 * rolls back the local name based on the reply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class UIPopup_ChangeNickName : UIPopup
{
    [SerializeField]
    private InputField inputNickName;

    [SerializeField]
    private Text alertMsg;

    private string nickName;

    private void Start()
    {
        inputNickName.onValidateInput += delegate (string input, int charIndex, char addedChar)
        {
            return MyValidate(addedChar);
        };
    }

    private void Update()
    {

    }

    /// <summary>
    /// Returning the null character makes the InputField drop the typed character, so no symbol in
    /// this class is ever entered.
    /// </summary>
    private char MyValidate(char charToValidate)
    {
        if (Regex.IsMatch(charToValidate.ToString(), @"[~!@\#$%^&*\()\=+|\\/:;?""<>']"))
        {
            charToValidate = '\0';
        }
        return charToValidate;
    }

    public void Open()
    {
        this.nickName = Immortal<UserDataManager>.instance.GetNickName();
        this.inputNickName.text = this.nickName;
    }

    public void OnOK()
    {
        // Names that are empty or longer than 14 characters are ignored with no message.
        if (this.inputNickName.text.Length == 0 || this.inputNickName.text.Length > 14)
        {
            return;
        }

        // An unchanged name does nothing and leaves the popup open.
        if (string.Compare(this.nickName, this.inputNickName.text) != 0)
        {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(true);
            // The full user key is read before and after SetNickName, so the request carries both
            // the old key and the new one.
            string prevFullUserKey = Immortal<UserDataManager>.instance.GetFullUserKey();
            string prevNickName = Immortal<UserDataManager>.instance.GetNickName();
            Immortal<UserDataManager>.instance.SetNickName(this.inputNickName.text);
            RankDataManager.instance.RequestChangeNickName(prevFullUserKey, Immortal<UserDataManager>.instance.GetFullUserKey(), (sendResult) =>
            {
            MonoBehaviourSingleton<UIManager>.instance.GetPopup.ShowLoadingUI(false);
            // Only a result of 1 keeps the new name, and any other result restores the old one.
            // Both paths send the ChangeNickName message and close the popup.
            if (sendResult == 1)
                Immortal<UserDataManager>.instance.UpdateChangeNickName();
            else
            Immortal<UserDataManager>.instance.SetNickName(prevNickName);

            UIMessage message = new UIMessage();
            message.messageID = UIMessageDefine.ChangeNickName;
            MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            OnClosePopup();
            });
        }
    }

    public void OnCancel()
    {
        OnClosePopup();
    }
}
