/*
 * A pooled projectile that moves in one of two ways. Throw launches it with a Rigidbody2D force.
 * ThrowAndReturn moves it by hand toward a target and then back to a character. Hits on its own
 * trigger deal damage through the thrower, gated by an attack count. Hits reported by its child
 * WeaponCollider instead return it to the pool and can spawn an explosion. Walls place a wall
 * effect, turn a returning projectile around and, when wallDestroy is set, return it to the pool.
 * OnEnable resets state on each reuse and can start a timed return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowObject : MonoBehaviour, IWeaponCollider
{
    [SerializeField]
    private GameObject HitEffect;
    //충돌 이펙트 
    [SerializeField]
    private EffectManager.EffectType collisionEffect = EffectManager.EffectType.None;
    //날라가면서 회전
    [SerializeField]
    private bool rotateGravity;
    //충돌이 일어난 뒤 충돌하지 않도록
    [SerializeField]
    private bool stopCollision;
    //벽 판정
    [SerializeField]
    private bool wallDestroy = true;
    //자연적 삭제 시간
    [SerializeField]
    private float selfDestroyTime;
    /// <summary>
    /// When above 0, a damaging hit restarts the removal timer with this delay, replacing any
    /// selfDestroyTime countdown.
    /// </summary>
    [SerializeField]
    private float collisionDestroyTime;
    //처음 계산 용
    [SerializeField]
    private bool isAnimaionType;

    /// <summary>
    /// Set only by Throw or ThrowAndReturn. While it is null, trigger and collider hits on players
    /// are ignored, but wall handling still runs.
    /// </summary>
    private PlayCharacter player;
    private Vector3 throwTarget = Vector3.zero;
    /// <summary>
    /// A non-null value switches Update to manual movement: out to throwTarget, then back to this
    /// character.
    /// </summary>
    private PlayCharacter returnTarget;
    private bool startReturn = false;
    private float throwSpeed = 0;
    /// <summary>
    /// Token from player.AllocAttackCount, passed to CheckAttackAvailable to decide whether a hit
    /// may still land.
    /// </summary>
    private int attackCount = 0;
    private Weapon.ImpactType impactType;
    private float impactPower;
    private Vector2 startPos;
    /// <summary>
    /// Only z is written; it holds the facing angle in degrees.
    /// </summary>
    private Vector3 rotTemp;
    [SerializeField]
    protected WeaponCollider collider;

    /// <summary>
    /// Kept so a later hit can stop the pending return and start a new one.
    /// </summary>
    private Coroutine destroyCoroutine;
    // Start is called before the first frame update
    void Start()
    {
        if(collider != null) collider.eventRecervier = this;
        
    }

    /// <summary>
    /// Runs on every activation from the pool, so all per-throw visuals and constraints are reset
    /// here, before Throw is called.
    /// </summary>
    private void OnEnable()
    {
        if(HitEffect != null) HitEffect.SetActive(false);
        if(collider != null) collider.transform.localPosition = Vector3.zero;
        // Undoes the FreezeAll applied by a stopCollision hit during the previous use.
        if (gameObject.GetComponent<Rigidbody2D>() != null) gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        if (this.GetComponent<TrailRenderer>() != null) this.GetComponent<TrailRenderer>().Clear();
        if (rotateGravity && gameObject.GetComponent<Rigidbody2D>() != null)
        {
            float degree = CommonFunc.GetDegree(gameObject.GetComponent<Rigidbody2D>().velocity);
            rotTemp.z = degree;
            gameObject.transform.rotation = Quaternion.Euler(rotTemp);
        }

        // Requires a WeaponSound component on the same object.
        if (GetComponent<WeaponSound>().ActiveSND != null)
        {
            MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<WeaponSound>().ActiveSND);
        }
        // A selfDestroyTime of 0 or less means the projectile is only removed by hits, walls or
        // ThrowFinish.
        if (selfDestroyTime > 0)
        {
            destroyCoroutine = StartCoroutine(SelfDestroy(selfDestroyTime));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (returnTarget != null)
        {
            if (startReturn)
            {
                Vector3 moveDir = returnTarget.transform.position - gameObject.transform.position;
                // Within 0.3 units of the returning character the object goes back to the pool.
                // The movement below still runs for that frame.
                if (moveDir.magnitude < 0.3f)
                {
                    MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
                }
                moveDir.Normalize();
                gameObject.transform.position += moveDir * Time.deltaTime * throwSpeed;
            }
            else
            {
                Vector3 moveDir = throwTarget - gameObject.transform.position;
                // Reaching the target starts the return leg. A fresh attack count lets the
                // projectile hit again on the way back.
                if(moveDir.magnitude < 0.3f)
                {
                    startReturn = true;
                    attackCount = player.AllocAttackCount();
                }
                moveDir.Normalize();
                // throwSpeed is in units per second, scaled by the frame time.
                gameObject.transform.position += moveDir * Time.deltaTime * throwSpeed;
            }
        }
        // Turns the sprite to face its current velocity every frame.
        if(rotateGravity && gameObject.GetComponent<Rigidbody2D>() != null)
        {
            float degree = CommonFunc.GetDegree(gameObject.GetComponent<Rigidbody2D>().velocity);
            rotTemp.z = degree;
            gameObject.transform.rotation = Quaternion.Euler(rotTemp);
        }
    }

    public void Throw(PlayCharacter player , Vector3 dir , Weapon.ImpactType impactType , float power)
    {
        if (this.GetComponent<TrailRenderer>() != null) this.GetComponent<TrailRenderer>().Clear();
        this.player = player;
        this.impactType = impactType;
        this.impactPower = power;
        attackCount = player.AllocAttackCount();
        // AddForce uses the default force mode, so dir's length, set by the caller to its speed,
        // acts as the force magnitude.
        if (gameObject.GetComponent<Rigidbody2D>() != null) gameObject.GetComponent<Rigidbody2D>().AddForce(dir);
        // Sets scale.x to exactly -1 or 1 to mirror the sprite toward the player's facing,
        // dropping any other x scale.
        if (isAnimaionType)
        {
            Vector3 scale = gameObject.transform.localScale;
            if (player.GetDirection == -1)
            {
                scale.x = -1;
            }
            else
            {
                scale.x = 1;
            }
            gameObject.transform.localScale = scale;
        }
    }

    /// <summary>
    /// Does not touch the Rigidbody2D. Update drives the motion at speed units per second while
    /// returnTarget is set.
    /// </summary>
    public void ThrowAndReturn(PlayCharacter player , float speed, Vector3 target , PlayCharacter returnTarget, Weapon.ImpactType impactType, float power)
    {
        if (this.GetComponent<TrailRenderer>() != null) this.GetComponent<TrailRenderer>().Clear();
        this.player = player;
        this.impactType = impactType;
        this.impactPower = power;
        attackCount = player.AllocAttackCount();
        throwTarget = target;
        this.returnTarget = returnTarget;
        throwSpeed = speed;
        startReturn = false;
    }

    /// <summary>
    /// Damage applies only when the other object has a different tag from the thrower and is one of
    /// the two player tags.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (player != null)
        {
            if (player.tag != collision.gameObject.tag)
            {
                if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
                {
                    if (player.CheckAttackAvailable(attackCount))
                    {
                        PlayAttackInfo attackInfo;
                        attackInfo.hitObject = collision.gameObject;
                        attackInfo.hitInfo = new PlayHitInfo();
                        // The hit point is the projectile's own position, unlike OnCollisionEvent,
                        // which uses the collider's reported point.
                        attackInfo.hitInfo.hitPoint = this.gameObject.transform.position;
                        attackInfo.hitInfo.impactType = impactType;
                        attackInfo.hitInfo.impactPower = impactPower;
                        player.AttackPlayer(attackInfo);
                        if (HitEffect != null) HitEffect.SetActive(true);
                        // With stopCollision set, the body is frozen in place after a hit.
                        if (stopCollision && gameObject.GetComponent<Rigidbody2D>() != null) gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(GetComponent<WeaponSound>().HitSND);
                        if (collisionDestroyTime > 0)
                        {
                            if (destroyCoroutine != null)
                            {
                                StopCoroutine(destroyCoroutine);
                            }
                            destroyCoroutine = StartCoroutine(SelfDestroy(collisionDestroyTime));
                        }
                    }
                }
            }
        }
        // Wall checks run whether or not a player hit happened or a thrower is set.
        if (collision.gameObject.tag == "WallLeft_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.LeftWallEffect).transform.position = this.gameObject.transform.position;
            // A returning projectile only turns around here. If wallDestroy is also true, it is
            // returned to the pool immediately.
            if (returnTarget != null)
            {
                startReturn = true;
            }
            if(wallDestroy) MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
        }
        else if (collision.gameObject.tag == "WallRight_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.RightWallEffect).transform.position = this.gameObject.transform.position;
            if (returnTarget != null)
            {
                startReturn = true;
            }
            if (wallDestroy) MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
        }

    }

    /// <summary>
    /// Events from the child WeaponCollider. A player hit here deals no damage directly; damage
    /// comes only from the optional explosion.
    /// </summary>
    public void OnCollisionEvent(Collider2D collision,Vector3 pos)
    {
        // Guards against events arriving after the object was already returned to the pool, for
        // example by an earlier trigger in the same frame.
        if (gameObject.activeSelf == false) return;
        if (player != null)
        {
            if (player.tag != collision.gameObject.tag)
            {
                if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
                {
                    // The object goes back to the pool before the explosion is spawned, which
                    // happens at the collider's reported point.
                    MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
                   
                    if (GetComponent<WeaponExplosionTrigger>() != null)
                    {
                        GetComponent<WeaponExplosionTrigger>().Explosion(player, pos);
                    }
                }
            }
        }
        if (collision.gameObject.tag == "WallLeft_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.LeftWallEffect).transform.position = pos;
            if (returnTarget != null)
            {
                startReturn = true;
            }
            if (wallDestroy)
            {
                MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
            }
        }
        else if (collision.gameObject.tag == "WallRight_Normal")
        {
            MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.RightWallEffect).transform.position = pos;
            if (returnTarget != null)
            {
                startReturn = true;
            }
            if (wallDestroy)
            {
                MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
            }
        }

    }

    /// <summary>
    /// Virtual so subclasses can change the wait-then-return sequence. OnEnable and hits start it.
    /// </summary>
    protected virtual IEnumerator SelfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
         MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
    }

    /// <summary>
    /// Returns the projectile to the pool and, with a WeaponExplosionTrigger attached, spawns an
    /// explosion at the child collider's position, or at its own position when there is no
    /// collider.
    /// </summary>
    public void ThrowFinish()
    {
        MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
        if(GetComponent<WeaponExplosionTrigger>() != null)
        {
            Vector3 explosionPos = gameObject.transform.position;
            if(collider != null)
            {
                explosionPos = collider.gameObject.transform.position;
            }
            GetComponent<WeaponExplosionTrigger>().Explosion(player, explosionPos);
        }
    }
}
