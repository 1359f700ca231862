/*
 * Shows one roulette reward card, either a gold or gem goods item or a character, weapon or skill
 * icon, each with an "xN" amount. Once the amount is set by SetInfoGoldGem or SetInfoCharacter,
 * StartAttach runs the Attach coroutine. Attach counts itemAmount down in batches and, for each
 * batch, spawns a pooled copy of this card through CreateCopyItem. The copy flies and shrinks
 * toward a target, then goes back to the pool and reports its batch size through the finish
 * callback. The label selected by the setup methods is updated as the amount drains.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIRoulettItem : MonoBehaviour {

    [SerializeField] private GameObject GoldGem;
    [SerializeField] private GameObject Goods;
    [SerializeField] private Text GoldGemAmount;

    [SerializeField] private GameObject Character;
    [SerializeField] private Image CharacterIcon;
    [SerializeField] private Text CharacterAmount;

    [SerializeField] private GameObject Weapon;
    [SerializeField] private Image WeaponIcon;
    [SerializeField] private Text WeaponAmount;

    [SerializeField] private GameObject Skill;
    [SerializeField] private Image SkillIcon;
    [SerializeField] private Text SkillAmount;

    private int itemAmount;
    /// <summary>
    /// Label chosen by the last setup call; Attach writes the shrinking amount into it.
    /// </summary>
    private Text ChangeAmountText;

    /// <summary>
    /// Total time budget used to space the batches in Attach.
    /// </summary>
    [SerializeField] private float CardCreateTerm = 1;

    [SerializeField] private Vector3 cardCharactetScale = new Vector3(0.25f, 0.25f, 0.25f);
    [SerializeField] private Vector3 cardWeaponScale    = new Vector3(0.4f, 0.4f, 0.4f);
    [SerializeField] private Vector3 cardSkillScale     = new Vector3(0.3f, 0.3f, 0.3f);
    [SerializeField] private float cardCharacterSpeed   = 2;
    [SerializeField] private float cardWeaponSpeed      = 2;
    [SerializeField] private float cardSkillSpeed       = 2;

    private GameObjectType itemType;
    private int itemIndex;
    private string goodsInfo;

    private void Start() {
    }

    private void Update() {
    }

    /// <summary>
    /// The resType argument is kept in itemIndex so copies can be rebuilt with the same values.
    /// </summary>
    public void SetInfoGoldGem(int resType, int amount, string goodsInfo) {
        GoldGem.SetActive(true);
        Character.SetActive(false);
        Weapon.SetActive(false);
        Skill.SetActive(false);

        MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(Goods, goodsInfo);
        this.itemIndex = resType;
        this.goodsInfo = goodsInfo;
        GoldGemAmount.text = "x" + amount.ToString();
        itemAmount = amount;
        ChangeAmountText = GoldGemAmount;
    }

    /// <summary>
    /// Shows only the panel for the item type; for any type other than character, new_character,
    /// weapon or skill, every panel stays hidden.
    /// </summary>
    public void SetInfoCharacter(GameObjectType itemType, int itemIndex, int amount) {
        this.itemType = itemType;
        this.itemIndex = itemIndex;

        GoldGem.SetActive(false);

        if (itemType == GameObjectType.character || itemType == GameObjectType.new_character) {
            Character.SetActive(true);
            Weapon.SetActive(false);
            Skill.SetActive(false);

            CharacterIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetCharacterUI(itemIndex));
            CharacterAmount.text = "x" + amount.ToString();
            ChangeAmountText = CharacterAmount;
        } else if (itemType ==GameObjectType.weapon) {
            Character.SetActive(false);
            Weapon.SetActive(true);
            Skill.SetActive(false);

            WeaponIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetWeaponUI(itemIndex));
            WeaponAmount.text = "x" + amount.ToString();
            ChangeAmountText = WeaponAmount;
        } else if (itemType == GameObjectType.skill) {
            Character.SetActive(false);
            Weapon.SetActive(false);
            Skill.SetActive(true);

            SkillIcon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(itemIndex));
            SkillAmount.text = "x" + amount.ToString();
            ChangeAmountText = SkillAmount;
        }


        itemAmount = amount;
    }

    public void StartAttach(GameObject target, System.Action<int> finish) {
        StartCoroutine(Attach(target, finish));
    }

    /// <summary>
    /// Batch size grows with the amount: over 100 moves 10 per card, over 50 moves 5, over 10 moves
    /// 2, else 1.
    /// </summary>
    IEnumerator Attach(GameObject target, System.Action<int> finish) {
        int cardAmount = 1;

       
        if (itemAmount > 100) {
            cardAmount = 10;
        } else if(itemAmount > 50) {
            cardAmount = 5;
        } else if (itemAmount > 10) {
            cardAmount = 2;
        }

        // Spacing between cards, capped at 0.2 seconds; 120 items in batches of 10 give 1/12 ≈
        // 0.083, while 5 items give 1/5, capped at 0.2.
        float term = CardCreateTerm / (itemAmount / cardAmount);
        if(term > 0.2f) {
            term = 0.2f;
        }

        float checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();
        float waitTime = 0;

        while(itemAmount > 0 ) {
			yield return new WaitForSeconds(0.016666f);

			float t = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime() - checkTime;
			checkTime = MonoBehaviourSingleton<TimeManager>.instance.GetGameTime();

			waitTime += t;

			// Emits at most one card per tick and carries the leftover time to the next tick.
			if (waitTime > term) {
                waitTime -= term;
                itemAmount -= cardAmount;

                // Trims the last batch so the total never overshoots; 25 items in batches of 2 end
                // with a final card of 1.
                if(itemAmount < 0) {
                    cardAmount += itemAmount;
                    itemAmount = 0;
                }

                ChangeAmountText.text = "x" + itemAmount.ToString();
                CreateCopyItem(target, finish, cardAmount);
            }
        }
    }

    /// <summary>
    /// 创建复制品，完成制作后叠加到UI上
    /// </summary>
    private void CreateCopyItem(GameObject target, System.Action<int> finish, int amount) {

        // Copy is taken from the pool using this card as the template, then placed at the same
        // spot under the same parent.
        GameObject Copy = MonoBehaviourSingleton<GameObjectPool>.instance.GetItem(gameObject);
        Copy.transform.SetParent(gameObject.transform.parent);
        Copy.transform.localPosition = gameObject.transform.localPosition;
        Copy.transform.localScale = gameObject.transform.localScale;

        // The copy is set up from whichever panel is active here, and gets this batch's amount
        // instead of the full total.
        if (GoldGem.activeSelf) {
            Copy.GetComponent<UIRoulettItem>().SetInfoGoldGem(itemIndex, amount, goodsInfo);
        } else {
            Copy.GetComponent<UIRoulettItem>().SetInfoCharacter(itemType, itemIndex, amount);
        }
        // Sibling index 0 puts the copy first under the parent, so UI siblings drawn later cover
        // it.
        Copy.transform.SetSiblingIndex(0);

        TweenCurvePosition tweenPos = Copy.GetComponent<TweenCurvePosition>();
        TweenCurveScale tweenScale = Copy.GetComponent<TweenCurveScale>();
        tweenPos.SetTarget(Copy.transform);

        tweenPos.From = Copy.transform.position;
        tweenPos.To = target.transform.position;

        tweenScale.From = Copy.transform.localScale;

        if (itemType == GameObjectType.character || itemType == GameObjectType.new_character) {
            tweenScale.To = cardCharactetScale;
            tweenPos.curveSpeed = cardCharacterSpeed;
            tweenScale.curveSpeed = cardCharacterSpeed;
        } else if (itemType == GameObjectType.weapon) {
            tweenScale.To = cardWeaponScale;
            tweenPos.curveSpeed = cardWeaponSpeed;
            tweenScale.curveSpeed = cardWeaponSpeed;
        } else if (itemType == GameObjectType.skill) {
            tweenScale.To = cardSkillScale;

            tweenPos.curveSpeed = cardSkillSpeed;
            tweenScale.curveSpeed = cardSkillSpeed;
        }

        tweenPos.Play(true);
        tweenScale.Play(true);

        //发射音效
        Copy.GetComponent<AudioSource>().Play();

        // Only the position tween's end returns the copy and reports the amount, so the scale
        // tween's end has no effect on completion.
        tweenPos.SetStopCallback(() => {
            MonoBehaviourSingleton<GameObjectPool>.instance.ReturnItem(Copy);
            finish.Invoke(amount);
        });
    }

}
