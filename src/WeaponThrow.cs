/*
 * A ranged weapon that fires one projectile per attack from the object pool. Shuriken, bubble and
 * bullet01 get a force-driven straight Throw. Boomerang gets a ThrowAndReturn toward a point
 * throwDisatance away that comes back to the owner. Coin is handled by WeaponMultiThrow and does
 * nothing here. The direction uses x = ±1 by facing and y = tan(degree), so after normalizing it
 * points at degree above the horizontal, mirrored for left.
 */
using UnityEngine;

public class WeaponThrow : Weapon
{
    protected enum WeaponThrowType
    {
        shuriken,
        bubble,
        bullet01,
        coin,
        boomerang,
    };
    [SerializeField]
    protected WeaponThrowType WeaponType;
    [SerializeField]
    protected GameObject Bullet;
    [SerializeField]
    protected GameObject Muzzle;
    //속도
    [SerializeField]
    protected float speed;
    //각도
    [SerializeField]
    protected float degree;
    //던질 거리 = 부메랑 같은 경우
    [SerializeField]
    protected float throwDisatance;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void OnAttackStart()
    {
        if (WeaponType == WeaponThrowType.shuriken || WeaponType == WeaponThrowType.bubble || WeaponType == WeaponThrowType.bullet01)
        {
            GameObject throwObject = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(Bullet);
            throwObject.SetActive(true);
            throwObject.transform.position = Muzzle.transform.position;
            Vector3 dir = Vector3.zero;
            if(player.GetDirection == -1)
            {
                dir.x = -1;
            }
            else
            {
                dir.x = 1;
            }
            // With x = ±1, setting y to tan(degree) gives that angle. For example, 45° gives (1,
            // 1), which normalizes to (0.707, 0.707) before scaling by speed.
            dir.y = GetThrowDegree(degree);
            dir.Normalize();
            dir *= speed;
            throwObject.GetComponent<ThrowObject>().Throw(player, dir , impactType , impactPower);
        }
        else if (WeaponType == WeaponThrowType.boomerang)
        {
            GameObject throwObject = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(Bullet);
            throwObject.transform.position = Muzzle.transform.position;
            Vector3 dir = Vector3.zero;
            if (player.GetDirection == -1)
            {
                dir.x = -1;
            }
            else
            {
                dir.x = 1;
            }
            dir.y = GetThrowDegree(degree);
            dir.Normalize();
            // The boomerang target is measured from the weapon's position, not the muzzle, and
            // speed is passed unscaled as units per second.
            Vector3 target = gameObject.transform.position + dir * throwDisatance;
            throwObject.GetComponent<ThrowObject>().ThrowAndReturn(player, speed, target , player, impactType, impactPower);
        }
    }

    protected float GetThrowDegree(float degree)
    {
        // Converts degrees to the vertical component for a unit horizontal step. Near 90° the
        // value grows without bound, so the throw becomes almost vertical.
        return Mathf.Tan(Mathf.Deg2Rad * degree);
    }
}
