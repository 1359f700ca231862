/*
 * Throws a chain from one character to another, damages the target, then drags the target back
 * along the chain. RunSkill works out one duration from the gap and the chain sprite's width,
 * freezes both characters for that long, and starts ThrowChain. ThrowChain spends up to half the
 * duration stretching the sprite toward the target and the rest shortening it while moving the
 * target to its tip. It then returns the object to the pool. Timing uses TimeManager's scaled game
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillChainHook : Skill
{
    [SerializeField]
    float DefaultDamage;
    [SerializeField]
    float[] DamageLv;
    [SerializeField]
    float ThrowSpeed = 2.0f;

    [SerializeField]
    SpriteRenderer Item;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Levels out of range fall back to level 1. DamageLv holds percentages: DefaultDamage 40 with
    /// a DamageLv entry of 150 gives 60.
    /// </summary>
    public float GetDamage(int lv)
    {
        if (lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        return DefaultDamage * (DamageLv[lv - 1] * 0.01f);
    }

    public void RunSkill(int skillLv, PlayCharacter character, PlayCharacter target)
    {
        this.skillLv = skillLv;
        Vector3 distance = target.transform.position - character.transform.position;
        distance.z = 0;
        // Example: a 5-unit gap, a chain width of 0.8 and ThrowSpeed 2 give (5 - 0.2 - 0.8) / 1 =
        // 4 seconds. A gap shorter than 0.2 plus the width gives zero or a negative time.
        float time = (distance.magnitude - 0.2f - Item.size.x) / (ThrowSpeed * 0.5f);

        // 플레이어 일정시간 멈춤 처리
        character.SetPause(time);
        target.SetPause(time);

        StartCoroutine(ThrowChain(character, target, time, distance));
    }

    IEnumerator ThrowChain(PlayCharacter character, PlayCharacter target, float time, Vector3 distance)
    {
        float throwTime = time / 2f;
        float pullTime = time / 2f;
        float distanceMagnitude = distance.magnitude;
        float distanceScale = 0; //스케일
        float speed = ThrowSpeed;

        float baseDegree = CommonFunc.GetDegree(distance);
        Quaternion rotationQ = gameObject.transform.rotation;

        //회전
        float angleValue = baseDegree - CommonFunc.GetDegree(rotationQ.eulerAngles);
        // Rotates by the difference between the target direction and the current z angle, so the
        // sprite points at the target.
        gameObject.transform.rotation = gameObject.transform.rotation * Quaternion.Euler(0, 0, angleValue);

        Vector3 objectScale = Vector3.zero;

        float waitTime = 0;
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
        do
        {
            yield return new WaitForSeconds(0.016666f);
            float elapsedTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
            waitTime += elapsedTime;
            //원본 오브젝트 스케일
            objectScale = Item.size;

            // The chain's width grows by ThrowSpeed units per second of scaled time. The loop
            // stops early once the width exceeds the current gap between the characters.
            distanceScale = speed * elapsedTime;
            objectScale.x += distanceScale;
            Item.size = objectScale;

            Vector3 dis = target.transform.position - character.transform.position;
            dis.z = 0;
            if (dis.magnitude < Item.size.x)
                break;
        } while (waitTime <= throwTime); //왕복하기 전까지 계속 반복

        PlayHitInfo info;
        info.hitPoint = target.transform.position;
        info.impactType = Weapon.ImpactType.None;
        info.impactPower = 0;
        // Damage is applied once, with no impact, when the throw phase ends, whether or not the
        // chain reached the target.
        target.Attacked(character.gameObject, GetDamage(skillLv), info);

        Vector3 originPos = target.transform.position;
        distance.Normalize();
        waitTime = 0;
        // The pull ends when the chain is shorter than 1 unit or when pullTime has passed.
        do
        {
            yield return new WaitForSeconds(0.016666f);
            // checkTime carries over from the throw phase, so the first pull tick counts only its
            // own interval.
            float elapsedTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetScaledGameTime();
            waitTime += elapsedTime;
            Vector3 dis = target.transform.position - character.transform.position;
            dis.z = 0;

            objectScale = Item.size;
            // Each tick, the width is reset from the live gap minus this tick's pull. The target
            // is then placed at the chain's tip along the original throw direction, measured from
            // this object's position.
            objectScale.x = dis.magnitude - (speed * elapsedTime);
            Item.size = objectScale;

            originPos = gameObject.transform.position + (distance * objectScale.x);
            target.transform.position = originPos;
        } while (Item.size.x >= 1 && waitTime <= pullTime); //왕복하기 전까지 계속 반복

        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
}
