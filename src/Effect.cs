/*
 * Pooled particle effect that hands itself back to EffectManager after a delay. Enabling it starts
 * a timer when selfDestroyTime is positive. StartPlay plays every child particle system and, if
 * asked, schedules the return after the longest child duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Effect : MonoBehaviour
{
    [SerializeField]
    private EffectManager.EffectType effectType;
    [SerializeField]
    private float selfDestroyTime;

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // A value of zero or less schedules nothing on enable.
        if(selfDestroyTime > 0)
        {
            StartCoroutine(WaitDestroy(selfDestroyTime));
        }
    }

    public EffectManager.EffectType GetEffectType()
    {
        return effectType;
    }

    public void SetEffectType(EffectManager.EffectType type)
    {
        effectType = type;
    }

    public void StartPlay(bool destroyAuto)
    {
        float maxTime = 0f;
        // Only direct children are scanned, not this object or deeper descendants; with child
        // durations 1.0 and 2.5, maxTime ends at 2.5.
        for (int i = 0; i < transform.childCount; i++)
        {
            ParticleSystem particle = transform.GetChild(i).GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Play();

                if(maxTime<  particle.duration)
                {
                    maxTime = particle.duration;
                }
            }

        }

        // With no particle children, maxTime stays 0 and nothing is scheduled even when
        // destroyAuto is true.
        if (maxTime > 0 && destroyAuto)
        {
            StartCoroutine(WaitDestroy(maxTime));
        }
    }

    IEnumerator WaitDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        MonoBehaviourSingleton<EffectManager>.instance.ReturnEffect(gameObject);
    }
}
