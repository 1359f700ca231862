using UnityEngine;

public class SkillMagnetic : Skill
{
    [SerializeField]
    int[] Power;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public int GetPower(int lv)
    {
        return Power[lv -1];
    }

    public void Destroy()
    {
        StartCoroutine(SelfDestroy(1.0f));
    }
}
