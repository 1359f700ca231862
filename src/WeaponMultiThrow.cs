/*
 * Fires a spread of coin projectiles. Only the coin type does anything; other types do nothing
 * here.
 */
using UnityEngine;

public class WeaponMultiThrow : WeaponThrow
{
    [SerializeField]
    private int amount = 1;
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
        if (WeaponType == WeaponThrowType.coin)
        {
            for (int i = 0; i < amount; i++)
            {
                // An amount of 0 or less spawns nothing.
                GameObject throwObject = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(Bullet);
                throwObject.SetActive(true);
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
                // Each coin picks its angle from degree ± 20 and its speed from 80% to 120% of
                // speed. For example, degree 30 and speed 10 give 10–50° at 8–12.
                dir.y = GetThrowDegree(Random.Range(degree - 20f, degree + 20f));
                dir.Normalize();
                dir *= Random.Range(speed * 0.8f, speed * 1.2f);
                throwObject.GetComponent<ThrowObject>().Throw(player, dir , impactType , impactPower);
            }
        }
    }
}
