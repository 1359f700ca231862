using UnityEngine;
using UnityEngine.UI;

public class UIPopup_NewSeason : UIPopup {

	[SerializeField]
	Text TxtRank;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Open(int rank)
	{
		if (rank > 0)
		{
			TxtRank.text = rank.ToString();
        }
		else
		{
			TxtRank.text = "-";
		}
		
	}

	public void OnOK()
	{
		OnClosePopup();
	}
}
