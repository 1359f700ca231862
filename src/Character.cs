/*
 * Base 2D character that bounces off tagged walls and ground by adding a fixed diagonal force on
 * collision. Each frame it tracks facing from its Rigidbody2D velocity. Update flips
 * PlayerPrefab's x scale and sets Direction, which the ground bounce then reads to choose which
 * way to leap. PlayerPrefab is not assigned in this class, and the jump animation is left for
 * subclasses.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    protected Rigidbody2D objectRigidobody2d;

    protected GameObject PlayerPrefab;
    protected int Direction;
    protected string DirectionUPDown;
    public int GetDirection { get { return Direction; } }

    public enum NinjaAnimType
    {
        stand,
        jump,
        attack,
        hit,
        die,
        idle,
    };

    protected virtual void OnCollisionEnter2D(Collision2D collision)
    {
        // Each bounce normalizes a diagonal first, so (1, 1) becomes about (0.707, 0.707), and a
        // force of 100 gives about 70.7 on each axis.
        if (collision.gameObject.tag == "WallLeft_Normal")
        {
            Vector2 v = new Vector2(1, 1);

            v = v.normalized;

            objectRigidobody2d.AddForce(v * 100);
        }
        else if (collision.gameObject.tag == "WallRight_Normal")
        {
            Vector2 v = new Vector2(-1, 1);

            v = v.normalized;

            objectRigidobody2d.AddForce(v * 100);
        }
        else if (collision.gameObject.tag == "Ground_Normal")
        {
            // Direction holds 0 until Update sees horizontal motion, so a first ground hit falls
            // to the else branch and pushes right.
            if (Direction == -1)
            {
                Vector2 v = new Vector2(-1, 1);

                v = v.normalized;

                objectRigidobody2d.AddForce(v * 100);
            }
            else
            {
                Vector2 v = new Vector2(1, 1);

                v = v.normalized;

                objectRigidobody2d.AddForce(v * 100);
            }

            PlayJumpAnim(1);

            var effectObj = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.GroundJumpEffect);
            // Places the effect at the first contact point; GetContact(0) needs at least one
            // contact.
            Vector3 collPos = collision.GetContact(0).point;
            effectObj.transform.position = collPos;
        }

    }

    /// <summary>
    /// Empty here so the base collision code can call it; subclasses override it.
    /// </summary>
    protected virtual void PlayJumpAnim(int dir)
    {
        
    }

    protected void Awake()
    {
        // Freezes both position axes on the body before objectRigidobody2d caches it.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        objectRigidobody2d = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    protected void Start()
    {

    }

    // Update is called once per frame
    protected void Update()
    {
        // At an x velocity of 0 neither branch runs, so the last facing is kept; a y velocity of 0
        // counts as Down.
        Vector2 velocity = GetComponent<Rigidbody2D>().velocity;

        if (velocity.x > 0)
        {
            PlayerPrefab.transform.localScale = new Vector3(1, 1, 1);
            Direction = 1;
        }
        else if (velocity.x < 0)
        {
            PlayerPrefab.transform.localScale = new Vector3(-1, 1, 1);
            Direction = -1;
        }

        if (velocity.y > 0)
        {
            DirectionUPDown = "Up";
        }
        else
        {
            DirectionUPDown = "Down";
        }
    }

    protected int currentAnimIndex ;
}
