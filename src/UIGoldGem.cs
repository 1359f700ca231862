/*
 * Currency bar showing gem, gold and rank point totals. Set methods route the number through
 * UINumericChange while the text is active and write plain text otherwise. Refresh methods reread
 * the stored total from UserDataManager or RankDataManager and show the signed change. For gains
 * they also play a particle effect and a sound, and both are hidden again after five seconds.
 * OnEnable hides every change badge and effect, and OnDisable writes the current gold and gem so
 * the bar is up to date when shown again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIGoldGem : MonoBehaviour
{
    [SerializeField]
    Text Text_Gem;

    [SerializeField]
    Text Text_Gold;

    [SerializeField]
    GameObject AddGold;
    [SerializeField]
    Text Text_AddGold;
    [SerializeField]
    GameObject Icon_Gold;

    [SerializeField]
    GameObject AddGem;
    [SerializeField]
    Text Text_AddGem;
    [SerializeField]
    GameObject Icon_Gem;

    [SerializeField]
    GameObject Get_GoldEffect;
    [SerializeField]
    GameObject Get_GemEffect;

    [SerializeField]
    AudioClip GetGoldSound;
    [SerializeField]
    AudioClip GetGemSound;

    [SerializeField]
    Text Text_RankPoint;

    [SerializeField]
    GameObject AddRankPoint;
    [SerializeField]
    Text Text_AddRankPoint;
    [SerializeField]
    GameObject Icon_RankPoint;

    [SerializeField]
    GameObject Get_RankPointEffect;
    [SerializeField]
    AudioClip GetRankPointSound;

    bool enable = false;

    void Awake()
    {
        // Every count shows 0 until the first Set or Refresh call.
        Text_Gem.text = 0.ToString();
        Text_Gold.text = 0.ToString();
        Text_RankPoint.text = 0.ToString();

    }

    void Start()
    {
        // Only children active at Start are found. Each "Icon_Plus" is hidden, and "Gem_Button"
        // and "Gold_Button" lose their Button component, so those areas stop reacting to taps.
        Transform[] tArray = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < tArray.Length; i++)
        {
            Debug.Log("充值" + tArray[i].name);
            if (tArray[i].name == "Icon_Plus")
            {
                tArray[i].gameObject.SetActive(false);
            }

            if (tArray[i].name == "Gem_Button" || tArray[i].name == "Gold_Button")
            {
                Destroy(tArray[i].GetComponent<Button>());
            }
        }
    }
	
    void Update()
    {
    }

    public void FirstInit()
    {
                       
    }

    /// <summary>
    /// Badges and effects left on when a coroutine could not run are cleared here on the next
    /// enable.
    /// </summary>
    void OnEnable()
    {
        
        Get_GoldEffect.SetActive(false);
        Get_GemEffect.SetActive(false);

        AddGold.SetActive(false);
        AddGem.SetActive(false);

        AddRankPoint.SetActive(false);
        Get_RankPointEffect.SetActive(false);
    }

    void OnDisable()
    {
        // The sync is skipped when CheckInstance reports no UserDataManager instance.
        if (Immortal<UserDataManager>.CheckInstance())
        {
            SetGold(Immortal<UserDataManager>.instance.GetGold());
            SetGem(Immortal<UserDataManager>.instance.GetGem());
        }
    }

    public void SetEnable(bool flag)
    {
        enable = flag;
    }

    public void SetGem(int amount)
    {
        // Active text goes through the UINumericChange component on the same object, while
        // inactive text is written directly.
        if (Text_Gem.gameObject.activeInHierarchy)
        {
            Text_Gem.GetComponent<UINumericChange>().SetNumber(amount);
        }
        else
        {
            Text_Gem.text = amount.ToString();
        }
    }

    public void SetGold(int amount)
    {
        if (Text_Gold.gameObject.activeInHierarchy)
        {
            Text_Gold.GetComponent<UINumericChange>().SetNumber(amount);
        }
        else
        {
            Text_Gold.text = amount.ToString();
        }
    }

    /// <summary>
    /// Only addAmount is displayed; the total comes from UserDataManager, so the stored gold must
    /// be updated first. For example, -500 shows "-500" with no effect, and 200 shows "+200" with
    /// the particle effect and sound.
    /// </summary>
    public void RefreshGold(int addAmount)
    {
        //update value
        SetGold(Immortal<UserDataManager>.instance.GetGold());

        AddGold.SetActive(true);

        if (addAmount < 0)
        {
            Text_AddGold.text = addAmount.ToString();
        }
        else
        {
            //data update
            Text_AddGold.text = "+" + addAmount.ToString();

            //visual update
            Get_GoldEffect.SetActive(true);
            Get_GoldEffect.GetComponent<ParticleSystem>().Play();
            GetComponent<AudioSource>().PlayOneShot(GetGoldSound);
        }

        // Unity can start a coroutine only on an active object. When inactive, the badge stays on
        // until OnEnable hides it.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitDisableEffect(AddGold, Get_GoldEffect));
        }
    }

    /// <summary>
    /// Works like RefreshGold for gems: the stored gem total must already be updated, and only
    /// gains play the effect and sound.
    /// </summary>
    public void RefreshGem(int addAmount)
    {
        //update value
        SetGem(Immortal<UserDataManager>.instance.GetGem());

        AddGem.SetActive(true);

        if (addAmount < 0)
        {
            Text_AddGem.text = addAmount.ToString();
        }
        else
        {
            //data update
            Text_AddGem.text = "+" + addAmount.ToString();

            //visual update
            Get_GemEffect.SetActive(true);
            Get_GemEffect.GetComponent<ParticleSystem>().Play();
            GetComponent<AudioSource>().PlayOneShot(GetGemSound);
        }

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitDisableEffect(AddGem, Get_GemEffect));
        }
    }

    /// <summary>
    /// Each Refresh call starts its own timer, so with overlapping calls the earliest timer hides
    /// the badge for all of them.
    /// </summary>
    IEnumerator WaitDisableEffect(GameObject obj, GameObject effect)
    {
        yield return new WaitForSeconds(5.0f);
        obj.SetActive(false);
        effect.SetActive(false);
    }

    /// <summary>
    /// Both popup handlers only write a log line.
    /// </summary>
    public void OnOpenGoldPopup()
    {
        Debug.Log("打开充值商店");
    }

    public void OnOpenGemPopup()
    {
        Debug.Log("打开充值商店");
    }

    public GameObject GetIconGold()
    {
        return Icon_Gold;
    }

    public GameObject GetIconGem()
    {
        return Icon_Gem;
    }

    public void SetRankPoint(int amount)
    {
        if (Text_RankPoint.gameObject.activeInHierarchy)
        {
            Text_RankPoint.GetComponent<UINumericChange>().SetNumber(amount);
        }
        else
        {
            Text_RankPoint.text = amount.ToString();
        }
    }

    /// <summary>
    /// Works like RefreshGold, but the total comes from RankDataManager's GetMyScore.
    /// </summary>
    public void RefreshRankPoint(int addAmount)
    {
        //update value
        SetRankPoint(MonoBehaviourSingleton<RankDataManager>.instance.GetMyScore);

        AddRankPoint.SetActive(true);

        if (addAmount < 0)
        {
            Text_AddRankPoint.text = addAmount.ToString();
        }
        else
        {
            //data update
            Text_AddRankPoint.text = "+" + addAmount.ToString();

            //visual update
            Get_RankPointEffect.SetActive(true);
            Get_RankPointEffect.GetComponent<ParticleSystem>().Play();
            GetComponent<AudioSource>().PlayOneShot(GetRankPointSound);
        }

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitDisableEffect(AddRankPoint, Get_RankPointEffect));
        }
    }

    public GameObject GetIconRankPoint()
    {
        return Icon_RankPoint;
    }

}
