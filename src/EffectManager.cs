/*
 * Object pool for particle effects, keyed by EffectType. InitEffect must run first: it prewarms a
 * list of inactive instances for every type, and GetEffect returns null for any type without a
 * list. GetEffect takes the front instance or instantiates a new one when the list is empty. It
 * then activates the instance. ReturnEffect, which Effect calls from its timers, deactivates the
 * instance, reparents it under the manager and appends it to its list.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviourSingleton<EffectManager>
{

    public enum EffectType
    {
        None = -1,
        Fire,
        Hit,
        LeftWallEffect,
        RightWallEffect,
        GroundJumpEffect,
        ItemHeal,
        explosion01,
    }
   

    /// <summary>
    /// Lists hold only inactive instances waiting for reuse; a type gets a key only through
    /// CreateEffect.
    /// </summary>
    private Dictionary<EffectType, List<GameObject>> EffectPool = new Dictionary<EffectType, List<GameObject>>();


    [SerializeField]
    private GameObject FireEffect;

    [SerializeField]
    private GameObject HitEffect;

    [SerializeField]
    private GameObject LeftWallEffect;

    [SerializeField]
    private GameObject RightWallEffect;

    [SerializeField]
    private GameObject GroundJumpEffect;

    [SerializeField]
    private GameObject ItemHeal;

    [SerializeField]
    private GameObject Explosion01;
   


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// These are prewarm counts, not caps, and calling this twice appends a second batch to each
    /// list.
    /// </summary>
    public void InitEffect()
    {
        CreateEffect(EffectType.Fire, FireEffect, 2);
        CreateEffect(EffectType.Hit, HitEffect, 5);
        CreateEffect(EffectType.LeftWallEffect, LeftWallEffect, 5);
        CreateEffect(EffectType.RightWallEffect, RightWallEffect, 5);
        CreateEffect(EffectType.GroundJumpEffect, GroundJumpEffect, 5);
        CreateEffect(EffectType.ItemHeal, ItemHeal, 2);
        CreateEffect(EffectType.explosion01, Explosion01, 4);
    }

    /// <summary>
    /// Each prefab needs an Effect component, since GetComponent returns null otherwise and
    /// SetEffectType would throw.
    /// </summary>
    private void CreateEffect(EffectType type,GameObject effectObj,int count)
    {
        for(int i = 0; i < count; ++i)
        {
            GameObject objEffect = Instantiate(effectObj);
            objEffect.GetComponent<Effect>().SetEffectType(type);
            // Kept inactive so Effect.OnEnable does not start its return timer until GetEffect
            // hands the instance out.
            objEffect.SetActive(false);

            if(EffectPool.ContainsKey(type))
            {
                EffectPool[type].Add(objEffect);
            }
            else
            {
                List<GameObject> list = new List<GameObject>();
                list.Add(objEffect);
                EffectPool.Add(type, list);
            }
        }
    }

    public GameObject GetEffect(EffectType type)
    {
        // Types never prewarmed, such as None, fall through to return null.
        if (EffectPool.ContainsKey(type))
        {
            GameObject objEffect = null;

            // When the list is drained, an extra instance is created; for example, a third Fire
            // request while both prewarmed Fires are out makes a third, and once returned the Fire
            // list holds 3.
            if (EffectPool[type].Count == 0)    // 생성해야한다
            {
                switch (type)
                {
                    case EffectType.Fire:
                        objEffect = Instantiate(FireEffect);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.Hit:
                        objEffect = Instantiate(HitEffect);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.LeftWallEffect:
                        objEffect = Instantiate(LeftWallEffect);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.RightWallEffect:
                        objEffect = Instantiate(RightWallEffect);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.GroundJumpEffect:
                        objEffect = Instantiate(GroundJumpEffect);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.ItemHeal:
                        objEffect = Instantiate(ItemHeal);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                    case EffectType.explosion01:
                        objEffect = Instantiate(Explosion01);
                        objEffect.GetComponent<Effect>().SetEffectType(type);
                        break;
                }
            }
            else
            {
                // Instances are taken from the front and returns are appended at the back, so
                // pooled objects are reused in turn.
                objEffect = EffectPool[type][0];
                EffectPool[type].RemoveAt(0);
            }

            // Activating fires Effect.OnEnable, which starts its self-return timer when
            // selfDestroyTime is positive.
            objEffect.SetActive(true);
            return objEffect;
        }

        return null;
    }

    public void ReturnEffect(GameObject effect)
    {
        EffectType type = effect.GetComponent<Effect>().GetEffectType();
        effect.SetActive(false);
        // Reparenting gathers returned effects under the manager, whatever the caller attached
        // them to.
        effect.transform.SetParent(this.gameObject.transform);

        // An effect whose type has no list is deactivated but not kept for reuse.
        if (EffectPool.ContainsKey(type))
        {
            EffectPool[type].Add(effect);
            
        }
    }

   
}
