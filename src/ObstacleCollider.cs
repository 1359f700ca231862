using UnityEngine;

public class ObstacleCollider : MonoBehaviour
{

    [SerializeField]
    float damage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "PlayerBlue" || collision.gameObject.tag == "PlayerRed")
        {
            PlayHitInfo info;
            info.hitPoint = collision.GetContact(0).point;
            info.impactType = Weapon.ImpactType.None;
            info.impactPower = 0;
            collision.gameObject.GetComponent<PlayCharacter>().Attacked(null, damage, info);
        }
    }
}
