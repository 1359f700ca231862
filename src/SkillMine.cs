/*
 * A placed skill object that arms its collider for a duration chosen by skill level, then waits
 * for an opposing player to touch it. Start makes the collider send its hits to OnCollisionEvent.
 * RunSkill resets the visuals and starts the timeout. On the first hit, the skill shows the damage
 * effect, cancels the timeout, applies the skill through the player and hands the object back to
 * SkillManager after one second. If nothing is hit, SelfDestroy shows the destroy effect, disables
 * the collider and hands the object back two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillMine : Skill, IWeaponCollider
{
    [SerializeField]
    private float DefaultDamage;
    [SerializeField]
    private float[] DamageLv;
    [SerializeField]
    private float[] Duration;
    [SerializeField]
    private WeaponCollider collider;
    [SerializeField]
    private GameObject DamageEffect;
    [SerializeField]
    private GameObject DestroyEffect;
    private Coroutine destoryCoroutine;
    // Start is called before the first frame update
    void Start()
    {
        collider.eventRecervier = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float GetDamage(int lv)
    {
        // Any level outside 1..DamageLv.Length falls back to level 1, so 0 or an oversized level
        // reads DamageLv[0].
        if (lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        // DamageLv holds percentages of DefaultDamage. For example, DefaultDamage 50 with
        // DamageLv[1] = 120 at lv 2 gives 50 * 1.2 = 60.
        return DefaultDamage * (DamageLv[lv - 1] * 0.01f);
    }

    public void RunSkill()
    {
        collider.gameObject.SetActive(true);
        // Clearing the trail keeps a reused object from drawing a streak from its previous
        // position.
        collider.GetComponent<TrailRenderer>().Clear();
        DestroyEffect.SetActive(false);
        DamageEffect.gameObject.SetActive(false);
        // Duration is indexed by skillLv without the fallback GetDamage uses, so skillLv must be
        // between 1 and Duration.Length.
        destoryCoroutine = StartCoroutine(SelfDestroy(Duration[skillLv-1]));
    }

    public void OnCollisionEvent(Collider2D collision, Vector3 pos)
    {
        if (player.tag != collision.gameObject.tag)
        {
            if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
            {
                DamageEffect.SetActive(true);
                // The timeout is stopped so it cannot later show the destroy effect and hand the
                // object back a second time.
                if (destoryCoroutine != null) StopCoroutine(destoryCoroutine);
                // This calls the private Destroy coroutine, because the float overload declared
                // here is chosen over the inherited Object.Destroy.
                StartCoroutine(Destroy(1));
                player.SkillApply(this,collision.gameObject);
                MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<SkillSound>().HitSND);
            }
        }
    }

    protected override IEnumerator SelfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        DestroyEffect.SetActive(true);
        collider.gameObject.SetActive(false);
        yield return new WaitForSeconds(2);
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
    private IEnumerator Destroy(float waitTime)
    {
        collider.gameObject.SetActive(false);
        yield return new WaitForSeconds(waitTime);
        MonoBehaviourSingleton<SkillManager>.instance.ReturnSkillItem(gameObject);
    }
}
