/*
 * Heals a player on contact during play. On a 2D collision with an object tagged PlayerBlue or
 * PlayerRed, and only when ItemType is "HP", it adds 30 HP, places a heal effect at its own pose
 * and returns itself to the pool.
 */
using UnityEngine;

public class ItemProperty : MonoBehaviour {

    public string ItemType;
    public GameObject GameManager;
    public GameObject Effect;

    // Use this for initialization
    void Start () {
        GameManager = GameObject.Find("GameManager");
	}
	
	// Update is called once per frame
	void Update () {
			
	}

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Collisions outside play state are ignored, so the pickup stays where it is.
        if (MonoBehaviourSingleton<GamePlayManager>.instance.GetCurrentGameState != GamePlayManager.GameState.play)
            return;

        if ((collision.transform.tag == "PlayerBlue" ||collision.transform.tag=="PlayerRed")&&ItemType=="HP")
        {
            collision.gameObject.GetComponent<PlayCharacter>().AddHP(30.0f);
            GameObject   effect      = MonoBehaviourSingleton<EffectManager>.instance.GetEffect(EffectManager.EffectType.ItemHeal);
            effect.transform.position    = transform.position;
            effect.transform.rotation    = transform.rotation;
            MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(gameObject);
        }
    }
}
