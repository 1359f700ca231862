using UnityEngine;

public class SkillATField : Skill
{
    [SerializeField]
    float DefaultReduce;
    [SerializeField]
    float[] ReduceLv;
    [SerializeField]
    float[] Duration;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public float GetReduce(int lv)
    {
        if (lv < 1 || lv > ReduceLv.Length)
        {
            lv = 1;
        }
        return DefaultReduce * (ReduceLv[lv - 1] * 0.01f);
    }

    public float GetDuraion(int lv)
    {
        if(lv < 1 || lv > Duration.Length)
        {
            lv = 1;
        }
        return Duration[lv - 1];
    }
}
