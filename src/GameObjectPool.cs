/*
 * Reuses inactive GameObjects keyed by name. GetItem returns a pooled instance or instantiates the
 * template, naming it after the template so ReturnItem files it under the same key; returned
 * objects are deactivated and parented under the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviourSingleton<GameObjectPool>
{
	private Dictionary<string, List<GameObject>> itemList = new Dictionary<string, List<GameObject>>();


    /// <summary>
    /// An empty or unknown key falls through to a fresh Instantiate; reused objects come from the
    /// front of their list.
    /// </summary>
    public GameObject GetItem(GameObject item)
	{
		string key = item.name;
		if (itemList.ContainsKey(key) == true)
		{
			if (itemList[key].Count == 0)
			{
				GameObject objNew = GameObject.Instantiate(item) as GameObject;
				objNew.SetActive (true);
				objNew.name = item.name;
				return objNew;
			}
			else
			{
				GameObject returnObj = itemList[key][0];
				returnObj.SetActive(true);

				itemList[key].RemoveAt(0);

				return returnObj;
			}
		}

		GameObject objNew2 = GameObject.Instantiate(item) as GameObject;
		objNew2.SetActive (true);
		objNew2.name = item.name;
		return objNew2;
    }

	public void ReturnItem(GameObject item)
	{
		item.SetActive (false);
		item.transform.SetParent (gameObject.transform);

		string key = item.name;
		if (itemList.ContainsKey (key) == true)
		{
			itemList [key].Add (item);
		}
		else
		{
			List<GameObject> list = new List<GameObject> ();
			list.Add (item);

			itemList.Add (key, list);
		}
	}
}
