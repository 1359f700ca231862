using UnityEngine;
using System.Collections.Generic;

public class LocalizeManager : MonoBehaviourSingleton<LocalizeManager>
{
	List<UILocalize> itemList = new List<UILocalize>();

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AddItem(UILocalize item)
	{
		itemList.Add(item);
	}

	public void ChangeLanguage(LanguageType language)
	{
		for(int i = 0; i < itemList.Count; ++i)
		{
			itemList[i].SetLanguage(language);
		}
	}
}
