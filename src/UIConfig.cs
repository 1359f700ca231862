/*
 * Singleton holding shared UI assets; gemIcon and goldIcon provide currency price icons.
 */
using UnityEngine;

public class UIConfig : MonoBehaviourSingleton<UIConfig>
{
    public GameObject freeCardGoods;

    public Sprite gemIcon;
    public Sprite goldIcon;

}
