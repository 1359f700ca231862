using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviourSingleton<WeaponManager>
{
    [SerializeField]
    private GameObject[] WeaponList;

    private Dictionary<int , GameObject> weaponDic = new Dictionary<int, GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < WeaponList.Length; i++)
        {
            weaponDic.Add(WeaponList[i].GetComponent<Weapon>().GetWeaponNo, WeaponList[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 무기를 생성
    /// </summary>
    public GameObject CreateWeapon(int weaponNo)
    {
        if (weaponDic.ContainsKey(weaponNo))
        {
            return GameObject.Instantiate(weaponDic[weaponNo]);
        }
        else
        {
            return null;
        }
    }
}
