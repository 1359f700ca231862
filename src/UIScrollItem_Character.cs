/*
 * One character slot in a scrolling picker: a portrait plus a selection frame, a skill icon and
 * top and bottom pick markers. InitItem binds a slot index and table entry; RefreshItem then picks
 * the portrait material and skill icon from the game mode and from whether the user owns the
 * character.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollItem_Character : MonoBehaviour {

    [SerializeField]
    private GameObject select = null;

    [SerializeField]
    private Image character = null;

    [SerializeField]
    private GameObject skill = null;

    [SerializeField]
    private Image skill_Icon = null;

    [SerializeField]
    private GameObject upperSelectNo = null;

    [SerializeField]
    private Text upperSelectNoText = null;

    [SerializeField]
    private GameObject bottomSelectNo = null;

    TableCharacterInfo info;
    int slotIndex;

    private void Start() {

    }

    private void Update() {

    }

    /// <summary>
    /// Needs InitItem first, since info is only set there.
    /// </summary>
    public int GetCharacterIndex() {
        return info.No;
    }

    public int GetSlotIndex() {
        return slotIndex;
    }

    public void InitItem(int slotIdx, TableCharacterInfo info) {
        slotIndex = slotIdx;

        this.info = info;
        character.gameObject.SetActive(true);
        character.sprite = Resources.Load<Sprite>(info.UI);
        select.SetActive(false);
        skill.SetActive(false);
        upperSelectNo.SetActive(false);
        bottomSelectNo.SetActive(false);
    }

    public void RefreshItem() {
        gameObject.transform.localScale = Vector3.one;
        select.SetActive(false);
        skill.SetActive(false);

        // In 1-on-1 mode every portrait uses material 0; otherwise unowned characters get material
        // 1.
        if (MonoBehaviourSingleton<GameManager>.instance.GetGameMode() == GameManager.GameMode.Mode_1on1) {
            character.material = MonoBehaviourSingleton<UIManager>.instance.GetUIMaterial(0);
        } else {
            UserCharacterInfo userCharacterInfo = Immortal<UserDataManager>.instance.GetCharacterInfo(info.No);

            if (userCharacterInfo != null) {
                character.material = MonoBehaviourSingleton<UIManager>.instance.GetUIMaterial(0);

                //存在 显示选中的技能
                if (userCharacterInfo.skill01 > 0) {
                    skill.SetActive(true);
                    skill_Icon.sprite = Resources.Load<Sprite>(MonoBehaviourSingleton<TableManager>.instance.GetSkillUI(userCharacterInfo.skill01));
                }
            } else {
                character.material = MonoBehaviourSingleton<UIManager>.instance.GetUIMaterial(1);
            }
        }
    }

    public void SetScale(bool enable) {
        if (enable) {
            // Multiplies the current scale, so repeated calls compound (1.4, then 1.96);
            // SetScale(false) or RefreshItem resets it.
            gameObject.transform.localScale *= 1.4f;
        } else {
            gameObject.transform.localScale = Vector3.one;
        }
    }

    public void SetSelect(bool enable) {
        select.SetActive(enable);
    }

    /// <summary>
    /// Hides everything but keeps the bound info and slot index.
    /// </summary>
    public void SetEmpty() {
        select.SetActive(false);
        character.gameObject.SetActive(false);
        skill.SetActive(false);
        upperSelectNo.SetActive(false);
        bottomSelectNo.SetActive(false);
    }

    public void SelectItemP1(bool enable, string no) {
        upperSelectNo.SetActive(enable);
        // Writes the label even when hiding the marker.
        upperSelectNoText.text = no.ToString();
    }

    public void SelectItemP2(bool enable) {
        bottomSelectNo.SetActive(enable);
    }
}
