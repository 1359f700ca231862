/*
 * Supplies ninja prefabs from an Inspector array addressed by 1-based indices. CreateNinja makes a
 * plain copy, GetNinjaHP reads NinjaProperty from the prefab itself, and GetNinja with ReturnNinja
 * runs a pool of inactive copies keyed by GameObject name.
 */
using UnityEngine;
using System.Collections.Generic;

public class NinjaList : MonoBehaviourSingleton<NinjaList>
{
    [SerializeField]
    GameObject[] ninjaList;



    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

	public int TotalNinjaCount()
	{
		return ninjaList.Length;
	}

	public GameObject CreateNinja(int ninjaIndex)
	{
		// Index 1 maps to element 0; 0 or anything above the array length throws.
		return GameObject.Instantiate (ninjaList [ninjaIndex - 1]);
	}

	public int GetNinjaHP(int ninjaIndex, int lv)
	{
		return (int)ninjaList [ninjaIndex - 1].GetComponent<NinjaProperty> ().GetHP (lv);
	}
	/// <summary>
	/// 오브젝트 풀에서 인스턴스 넘겨주기.
	/// </summary>
	/// <returns>The ninja.</returns>
	/// <param name="ninjaIndex">Ninja index.</param>
	public GameObject GetNinja(int ninjaIndex)
	{
		GameObject master = ninjaList [ninjaIndex - 1];

		// New copies take the prefab's name without Unity's "(Clone)" suffix, so ReturnNinja files
		// them under the same key this lookup uses.
		if( ninjaInstanceList.ContainsKey( master.name ) )
		{
			if (ninjaInstanceList [master.name].Count == 0)
            {
	            GameObject data = GameObject.Instantiate(master);
	            data.SetActive(true);
	            data.name = master.name;
	            return data;
            }
	        else
	        {
		        // Reuses the first pooled copy and removes it from the list so it cannot be handed
		        // out twice.
		        GameObject instance = ninjaInstanceList [master.name] [0];
		        instance.SetActive(true);
		        ninjaInstanceList [master.name].RemoveAt (0);
		        return instance;
	        }
		}
		else
        {
            GameObject data = GameObject.Instantiate(master);
            data.SetActive(true);
            data.name = master.name;
            return data;
		}
	}

	/// <summary>
	/// 오브젝트 풀에 인스턴스 다시 반납.
	/// </summary>
	/// <param name="ninja">Ninja.</param>
	public void ReturnNinja(GameObject ninja)
	{
		ninja.SetActive (false);
		ninja.transform.SetParent (this.gameObject.transform);  //disable 상태일때는 부모 설정을 바꾸면 에러가 나서 밖에다가 상태를 바꿔줌

		string objectName = ninja.name;

		if (ninjaInstanceList.ContainsKey (objectName)) {
			ninjaInstanceList [objectName].Add (ninja);
		} else {
			List<GameObject> tempList = new List<GameObject>();
			tempList.Add (ninja);
			ninjaInstanceList.Add(objectName, tempList);
		}
	}
	/// <summary>
	/// Maps a prefab name to its inactive copies; a key appears once a copy is returned, and its
	/// list may later be empty.
	/// </summary>
	Dictionary< string, List<GameObject>> ninjaInstanceList = new Dictionary< string, List<GameObject>>();
}
