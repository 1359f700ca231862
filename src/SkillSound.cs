using UnityEngine;

public class SkillSound : MonoBehaviour
{
    public AudioClip ActiveSND;
    public AudioClip HitSND;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
