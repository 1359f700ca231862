/*
 * A one-shot explosion that is created and finally destroyed rather than pooled. SetPlayer arms it
 * by enabling the collider, resetting the hit flag, playing the sound and starting two timers: one
 * destroys the object and one disables the collider. The trigger damages at most one opposing
 * player per SetPlayer call, because the first hit sets destroyed. The hit point is always the
 * explosion's own position. Until SetPlayer is called, player is null and every contact is
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponExplosion : MonoBehaviour
{
    //자연 파괴 시간
    [SerializeField]
    private float selfDestroyTime;
    //충돌 판정이 가능한 시점
    [SerializeField]
    private float hitEnableTime;
    [SerializeField]
    private Collider2D collider;
    //충격 설정
    [SerializeField]
    private Weapon.ImpactType impactType;
    [SerializeField]
    private float impactPower;
    //사운드
    [SerializeField]
    private AudioClip sound;

    private PlayCharacter player;
    /// <summary>
    /// Set by the first damaging hit and cleared by SetPlayer; it blocks further hits even though
    /// the object still exists.
    /// </summary>
    private bool destroyed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetPlayer(PlayCharacter player)
    {
        this.player = player;
        collider.enabled = true;
        // A timer of 0 or less is not started. With selfDestroyTime 0 the object is never
        // destroyed by this script, and with hitEnableTime 0 the collider stays enabled.
        if (selfDestroyTime > 0)
        {
            StartCoroutine(SelfDestroy(selfDestroyTime));
        }
        if(hitEnableTime > 0)
        {
            StartCoroutine(HitDisable(hitEnableTime));
        }
        destroyed = false;
        if(sound != null)
        {
            MonoBehaviourSingleton<SoundManager>.instance.PlayEffectSound(sound);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (player != null)
        {
            if (player.tag != collision.gameObject.tag)
            {
                if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
                {
                    if (destroyed)
                    {
                        Debug.Log("hit 2222 " + destroyed);
                        return;
                    }
                    destroyed = true;
                    PlayAttackInfo attackInfo;
                    attackInfo.hitObject = collision.gameObject;
                    attackInfo.hitInfo = new PlayHitInfo();
                    attackInfo.hitInfo.hitPoint = this.gameObject.transform.position;
                    attackInfo.hitInfo.impactType = impactType;
                    attackInfo.hitInfo.impactPower = impactPower;
                    player.AttackPlayer(attackInfo);
                }
            }
        }
    }

    private IEnumerator SelfDestroy(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Destroys the whole GameObject, unlike the pooled weapons, which are handed back.
        Destroy(this.gameObject);
    }

    private IEnumerator HitDisable(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // After hitEnableTime seconds the explosion can no longer hit, while its visuals remain
        // until SelfDestroy.
        collider.enabled = false;
    }
}
