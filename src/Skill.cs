/*
 * Base component for pooled skill objects. It carries the type, cooldown and impact settings that
 * other code reads, the owning character and level set through SetPlayerInfo, and a damage value
 * that subclasses store in setDamage. Instances are not destroyed; Destroy and SelfDestroy hand
 * the object back to SkillManager after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    [SerializeField]
    SkillType skillType;
    [SerializeField]
    int CoolTime;

    [SerializeField]
    protected Weapon.ImpactType impactType;
    [SerializeField]
    protected float impactPower;

    protected PlayCharacter player;
    protected int skillLv;
    protected float setDamage;

    protected float GetPlayerDamage
    {
        get
        {
            return setDamage;
        }
    }

    public SkillType GetSkillType
    {
        get
        {
            return skillType;
        }
    }

    public int GetCoolTime
    {
        get
        {
            return CoolTime;
        }
    }

    public Weapon.ImpactType GetImpactType
    {
        get
        {
            return impactType;
        }
    }

    public float GetImpactPower
    {
        get
        {
            return impactPower;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs on every activation, including reuse from the pool, so the activation sound plays each
    /// time; the object needs a SkillSound component.
    /// </summary>
    protected void OnEnable()
    {
        MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<SkillSound>().ActiveSND);
    }

    public void SetPlayerInfo(PlayCharacter character, int lv)
    {
        player = character;
        skillLv = lv;
    }

    public void Destroy()
    {
        StartCoroutine(SelfDestroy(1));
    }

    /// <summary>
    /// Virtual so subclasses can change the teardown while keeping the delayed return to the pool.
    /// </summary>
    protected virtual IEnumerator SelfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
}
