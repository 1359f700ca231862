/*
 * A weapon held by a player. SetPlayerInfo binds the owner, and Start makes the collider send hits
 * to OnCollisionEvent. A hit on an opposing player tag builds attack info at the collider's
 * contact point and passes it to the owner, gated by an attack count. OnEnable takes a new count
 * on each activation, so each enable is one attack window. Because of that, the player must be set
 * before enabling, or the count stays 0. The virtual hooks let subclasses act at weapon and attack
 * start and finish. OnWeaponFinish hides the weapon and tells the owner the attack is done.
 */
using UnityEngine;

public class Weapon : MonoBehaviour, IWeaponCollider
{
    [SerializeField]
    protected int weaponNo;
    [SerializeField]
    private float DefaultDamage;
    [SerializeField]
    private float[] DamageLv;
    [SerializeField]
    protected ImpactType impactType;
    [SerializeField]
    protected float impactPower;

    [SerializeField]
    protected WeaponCollider collider;
    protected PlayCharacter player;
    //해당 공격 횟수 체크
    private int attackCount = 0;

    public enum ImpactType
    {
        /// <summary>
        /// Stored in PlayHitInfo; how each value moves the target is decided by the receiving
        /// character.
        /// </summary>
        None = 0 , //충격 없음
        CollisionReverse = 1, //닿은 위치
        Up = 2, // 위
        Bottom = 3, //아래 
        Horizontal = 4, //수평
    }

    public int GetWeaponNo
    {
        get { return weaponNo; }
    }

    // Start is called before the first frame update
    void Start()
    {
        if(collider != null) collider.eventRecervier = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void SetPlayerInfo(PlayCharacter character)
    {
        player = character;
    }

    public float GetDamage(int lv)
    {
        if (lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        // The level is a percentage of DefaultDamage. For example, 40 with DamageLv[0] = 100 gives
        // 40 at lv 1, or at any level out of range.
        return DefaultDamage * (DamageLv[lv - 1] * 0.01f);
    }

    public void OnCollisionEvent(Collider2D collision, Vector3 pos)
    {
        // Requires SetPlayerInfo to have been called, since player is read without a null check.
        if(player.tag != collision.gameObject.tag)
        {
            if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
            {
                // Repeated trigger entries in the same activation are accepted or rejected by the
                // owner according to attackCount.
                if (player.CheckAttackAvailable(attackCount))
                {
                    PlayAttackInfo attackInfo;
                    attackInfo.hitObject = collision.gameObject;
                    attackInfo.hitInfo = new PlayHitInfo();
                    attackInfo.hitInfo.hitPoint = pos;
                    attackInfo.hitInfo.impactType = impactType;
                    attackInfo.hitInfo.impactPower = impactPower;
                    player.AttackPlayer(attackInfo);
                    MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<WeaponSound>().HitSND);
                }
            }
        }
        if(collision.gameObject.tag == "WallLeft_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.LeftWallEffect).transform.position = pos;
        }
        else if (collision.gameObject.tag == "WallRight_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.RightWallEffect).transform.position = pos;
        }


    }

    /// <summary>
    /// Skipped while no owner is set, so the first activation before SetPlayerInfo keeps count 0.
    /// </summary>
    void OnEnable()
    {
        if (player != null)
        {
            attackCount = player.AllocAttackCount();
        }
    }

    public void PlayStartSound()
    {
        if (GetComponent<WeaponSound>().ActiveSND != null)
        {
            MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<WeaponSound>().ActiveSND);
        }
    }
    public virtual void OnWeaponStart() { }
    /// <summary>
    /// Hides the weapon before notifying the owner, so the next activation runs OnEnable and takes
    /// a new attack count.
    /// </summary>
    public virtual void OnWeaponFinish()
    {
        gameObject.SetActive(false);
        player.AttackFinish();
        
    }

    public virtual void OnAttackStart() { }

    public virtual void OnAttackFinish() { }
}
