using UnityEngine;

public class SkillThorns : Skill
{
    [SerializeField]
    private float DefaultDamage;
    [SerializeField]
    private float[] DamageLv;
    [SerializeField]
    private float[] Duration;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public float GetDamage(int lv)
    {
        if(lv < 1 || lv > DamageLv.Length)
        {
            lv = 1;
        }
        return DefaultDamage * (DamageLv[lv - 1] * 0.01f);
    }
    public float GetDuraion(int lv)
    {
        if (lv < 1 || lv > Duration.Length)
        {
            lv = 1;
        }
        return Duration[lv-1];
    }
}
