/*
 * Applies its skill to opposing players that touch its WeaponCollider. It stays out for a
 * level-dependent time and then returns to the pool.
 */
using UnityEngine;

public class SkillFireRing : Skill, IWeaponCollider
{
    [SerializeField]
    float DefaultDamage;
    [SerializeField]
    float[] DamageLv;
    [SerializeField]
    float[] Duration;

    [SerializeField]
    WeaponCollider collier;

    Coroutine destoryCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        collier.eventRecervier = this;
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
        // GetDamage and GetDuraion both treat a level outside their table as level 1.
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

    public void RunSkill()
    {
        // Indexes Duration directly, so skillLv must already be set through SetPlayerInfo and lie
        // between 1 and Duration.Length. The handle of the delayed return is kept in
        // destoryCoroutine.
        destoryCoroutine = StartCoroutine(SelfDestroy(Duration[skillLv - 1]));
    }

    /// <summary>
    /// Objects that share the owner's tag, and anything that is not one of the two player tags, are
    /// ignored.
    /// </summary>
    public void OnCollisionEvent(Collider2D collision, Vector3 pos)
    {
        // 처리시마다 충돌체 체크 후 
        if (player.tag != collision.gameObject.tag)
        {
            if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
            {
                // 스킬을 적용시킨다.
                player.SkillApply(this, collision.gameObject);
                MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<SkillSound>().HitSND);
            }
        }
        else
        {
            // 아군인 경우 무시
        }
    }
}
