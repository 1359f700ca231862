/*
 * One prefab serves two roles. An instance started with RunSkill hides its own effect and
 * collider. For the skill's duration it takes a fresh instance from SkillManager about every
 * createTerm seconds, placed at the character's position. Each spawned instance gets the owner and
 * level, switches on its effect and collider through EnableEffect, and returns itself after
 * lifeTime. While switched on, an instance passes collisions from its WeaponCollider to
 * OnCollisionEvent, which applies the skill to opposing players.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillFart : Skill, IWeaponCollider
{
    [SerializeField]
    float DefaultDamage;
    [SerializeField]
    float[] DamageLv;
    [SerializeField]
    float[] Duration;
    [SerializeField]
    float createTerm;
    [SerializeField]
    float lifeTime;

    [SerializeField]
    GameObject hitEffect;

    [SerializeField]
    WeaponCollider collider;

    // Start is called before the first frame update
    void Start()
    {
		// Registers this object to receive the collider's events. Start runs once per object, so
		// the link stays in place across pool reuse.
		collider.eventRecervier = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float GetDamage(int lv)
    {
        if (lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        return DefaultDamage * (DamageLv[lv - 1] * 0.01f);
    }

    public float GetDuraion(int lv)
    {
        if (lv < 1 || lv > Duration.Length)
        {
            lv = 1;
        }
        return Duration[lv - 1];
    }

    /// <summary>
    /// A hit counts only on an object whose tag differs from the owner's and is one of the two
    /// player tags. The owner must already be set through SetPlayerInfo.
    /// </summary>
    public void OnCollisionEvent(Collider2D collision, Vector3 pos)
    {
        // 처리시마다 충돌체 체크 후 
        if (player.tag != collision.gameObject.tag)
        {
            if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
            {
                // 스킬을 적용시킨다.
                hitEffect.GetComponent<ParticleSystem>().Play();
                player.SkillApply(this, collision.gameObject);
                MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<SkillSound>().HitSND);
            }
        }
        else
        {
            // 아군인 경우 무시
        }
    }

    public void RunSkill(int skillLv, PlayCharacter character)
    {
        hitEffect.SetActive(false);
        collider.gameObject.SetActive(false);
        this.skillLv = skillLv;
        // Stored so the owner can read it through GetPlayerDamage when applying the skill.
        setDamage = GetDamage(skillLv);
        StartCoroutine(RunForce(character, GetDuraion(skillLv)));
    }

    void EnableEffect()
    {
        hitEffect.SetActive(true);
        collider.gameObject.SetActive(true);
        StartCoroutine(SelfDestroy(lifeTime));
    }

    IEnumerator RunForce(PlayCharacter character, float time)
    {
        // forceTime starts at createTerm, so the first tick already exceeds it and the first
        // instance appears at once. With createTerm 0.5 and a 3-second duration, instances then
        // appear about every half second until the duration ends.
        float forceTime = createTerm;
        float waitTime = 0;
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
        do
        {
            yield return new WaitForSeconds(0.016666f);
            float elapsedTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
            waitTime += elapsedTime;

            forceTime += elapsedTime;
            if (forceTime > createTerm)
            {
                forceTime -= createTerm;
                GameObject obj = MonoBehaviourSingleton<SkillManager>.instance.CreateSkillItem(SkillType.FART);
                // Parenting to the character's parent leaves the spawned instance where it was
                // dropped instead of carrying it along with the character.
                obj.transform.SetParent(character.transform.parent);
                obj.transform.position = character.transform.position;
                obj.GetComponent<SkillFart>().SetPlayerInfo(character, skillLv);
                obj.GetComponent<SkillFart>().EnableEffect();
            }
        } while (waitTime <= time);

        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
}
