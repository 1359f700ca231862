using UnityEngine;

public class WeaponExplosionTrigger : MonoBehaviour
{
    [SerializeField]
    private GameObject explosionItem;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Explosion(PlayCharacter player , Vector3 pos)
    {
        GameObject explosion = GameObject.Instantiate(explosionItem);
        explosion.transform.position = pos;
        explosion.GetComponent<WeaponExplosion>().SetPlayer(player);

    }
}
