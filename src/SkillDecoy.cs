/*
 * Holds per-level damage and duration tables, plus a decoy child and a movement-effect child that
 * switch on with the skill. SetMoveEffect lets callers place the effect.
 */
using UnityEngine;

public class SkillDecoy : Skill
{
    [SerializeField]
    float DefaultDamage;
    [SerializeField]
    float[] DamageLv;
    [SerializeField]
    float[] Duration;
    [SerializeField]
    GameObject decoy;
    [SerializeField]
    GameObject moveEffect;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hides the base OnEnable but still calls it, keeping the activation sound, then turns both
    /// children on each time the pooled object is activated.
    /// </summary>
    new protected void OnEnable()
    {
        base.OnEnable();
        moveEffect.SetActive(true);
        decoy.SetActive(true);
    }

    public float GetDamage(int lv)
    {
        if (lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        // Levels out of range fall back to level 1; DamageLv entries are percentages of
        // DefaultDamage.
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

    public void SetMoveEffect(Vector3 pos)
    {
        moveEffect.transform.position = pos;
    }
}
