/*
 * Base popup whose close handler asks the UI manager's popup controller to close.
 */
using UnityEngine;

public class UIPopup : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnClosePopup()
    {
        MonoBehaviourSingleton<UIManager>.instance.GetPopup.ClosePopup(false);
    }
}
