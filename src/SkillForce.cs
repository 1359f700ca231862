/*
 * Pushes a target away from this object again and again for a level-dependent duration. RunSkill
 * stores the level and starts RunForce. RunForce sums TimeManager game time and, every ForceTerm
 * seconds, gives the target a force along the line from this object to it. When the duration ends
 * it returns the object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillForce : Skill
{
    [SerializeField]
    float defaultPower;
    [SerializeField]
    float[] Power;
    [SerializeField]
    float[] Duration;
    [SerializeField]
    float ForceTerm;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float GetPower(int lv)
    {
        // There is no range check here, so lv must lie between 1 and Power.Length.
        return defaultPower * (Power[lv - 1] * 0.01f);
    }

    public float GetDuraion(int lv)
    {
        if (lv < 1 || lv > Duration.Length)
        {
            lv = 1;
        }
        return Duration[lv - 1];
    }

    public void RunSkill(int skillLv, PlayCharacter character, PlayCharacter target)
    {
        this.skillLv = skillLv;
        StartCoroutine(RunForce(character, target,  GetDuraion(skillLv)));
    }

    IEnumerator RunForce(PlayCharacter character, PlayCharacter target, float time)
    {
        // Starting at 0 delays the first push by one ForceTerm.
        float forceTime = 0;
        float waitTime = 0;
        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
        do
        {
            yield return new WaitForSeconds(0.016666f);
            float elapsedTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
            checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
            waitTime += elapsedTime;
            forceTime += elapsedTime;
            if (forceTime > ForceTerm)
            {
                forceTime -= ForceTerm;
                // The value is truncated to an int: defaultPower 10 with a Power entry of 155
                // gives 15.5, applied as 15.
                int power = (int)GetPower(skillLv);
                // The direction runs from this object to the target, so the force pushes the
                // target away. It is worked out again for each push as the target moves.
                Vector3 force = target.transform.position - this.transform.position;
                force = force.normalized * power;
                target.SetForce(force);
            }
        } while (waitTime <= time);

        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
 }
