/*
 * Pools skill objects by SkillType. Start maps each prefab in SkillList by the type its Skill
 * component reports. CreateSkillItem hands out a pooled instance or a new copy and records it as
 * allocated. ReturnSkillItem deactivates an object and puts it back in its pool, and FreeAllocList
 * returns every object still allocated.
 */
using System.Collections.Generic;
using UnityEngine;

// 스킬 매니저
public class SkillManager : MonoBehaviourSingleton<SkillManager> {

    [SerializeField]
    GameObject[] SkillList;

    // 스킬 별 원본 dic
    Dictionary<SkillType, GameObject> skillDic = new Dictionary<SkillType, GameObject>();
    Dictionary<SkillType, List<GameObject>> skillInstanceList = new Dictionary<SkillType, List<GameObject>>(); // 재사용 가능 리스트
    List<GameObject> allocList = new List<GameObject>(); // 할당된 객체 리스트

    // Use this for initialization
    void Start() {
        // Dictionary 초기화
        for (int i = 0; i < SkillList.Length; i++)
        {
            // Dictionary.Add throws if two prefabs report the same type.
            skillDic.Add(SkillList[i].GetComponent<Skill>().GetSkillType, SkillList[i]);
        }
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Returns the prefab itself rather than an instance, or null for an unknown type.
    /// </summary>
    public GameObject GetSkill_Info(SkillType skillType)
    {
        if (skillDic.ContainsKey(skillType))
        {
            return skillDic[skillType];
        }

        return null;
    }

    // 스킬 오브젝트 생성
    public GameObject CreateSkillItem(SkillType skillType)
    {
        if (skillDic.ContainsKey(skillType))
        {
            GameObject item = GetSkillItem(skillType);
            allocList.Add(item);
            return item;
        }

        return null;
    }

    /// <summary>
    /// Callers must already have checked that skillDic contains the type. Reuse takes the oldest
    /// returned instance and activates it, which runs its OnEnable; otherwise a new copy is
    /// instantiated from the prefab.
    /// </summary>
    GameObject GetSkillItem(SkillType skillType)
    {
        if (skillInstanceList.ContainsKey(skillType))
        {
            if (skillInstanceList[skillType].Count == 0)
            {
                return Instantiate(skillDic[skillType]);
            }
            else
            {
                GameObject skill = skillInstanceList[skillType][0];
                skill.SetActive(true);
                skillInstanceList[skillType].RemoveAt(0);
                return skill;
            }
        }
        else
        {
            return Instantiate(skillDic[skillType]);
        }
    }

    // 스킬 반환
    public void ReturnSkillItem(GameObject skill)
    {
        // 리스트에서 삭제
        allocList.Remove(skill);
        // 꺼진 상태로 반환
        skill.SetActive(false);
        // 부모 밑으로 옮김
        skill.transform.SetParent(gameObject.transform);
        // 리스트에 추가
        SkillType type = skill.GetComponent<Skill>().GetSkillType;
        // Each type's list is created the first time an object of that type is returned.
        if (skillInstanceList.ContainsKey(type))
        {
            skillInstanceList[type].Add(skill);
        }
        else
        {
            List<GameObject> skillList = new List<GameObject>();
            skillList.Add(skill);
            skillInstanceList.Add(type, skillList);
        }
    }
    // 전체 반환
    public void FreeAllocList()
    {
        // 돌아가면서 반환
        for (int i = allocList.Count - 1; i >= 0; i--)
        {
            // Walks backwards because ReturnSkillItem removes each entry from allocList.
            ReturnSkillItem(allocList[i]);
        }
        // 리스트 초기화
        allocList.Clear();
    }
}
