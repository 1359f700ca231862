/*
 * Opens the Google Play store page for this app's identifier, closes the popup and records review
 * state 1.
 */
using UnityEngine;

public class UIPopup_Rate : UIPopup
{
	// Use this for initialization
	void Start ()
    {
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnReview()
    {
        Application.OpenURL(string.Format("https://play.google.com/store/apps/details?id={0}", Application.identifier));
        OnClosePopup();
        Immortal<UserDataManager>.instance.SetReviewState(1);
    }
}
