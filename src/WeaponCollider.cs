using UnityEngine;

/// <summary>
/// 콜라이더가 처리 되면 이벤트러 발생
/// </summary>
public class WeaponCollider : MonoBehaviour
{
    [SerializeField]
    private GameObject collisionPoint;
    public IWeaponCollider eventRecervier;
    private Vector3 collisionPos = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
        if (eventRecervier != null)
        {
            if (collisionPoint != null)
            {
                collisionPos = collisionPoint.transform.position;
            }else
            {
                collisionPos = this.gameObject.transform.position;
            }
            eventRecervier.OnCollisionEvent(collision, collisionPos);
        }
    }
}
