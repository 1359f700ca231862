/*
 * Runs a fixed, numbered UI walkthrough. For each stage, NextStep dims a blocker image, shows a
 * localized hint and points an arrow at one button, which is either moved under ButtonParent or
 * cloned there. A click on that button reaches OnClickButtonCallback, which puts the button back
 * or destroys the clone and, when the stage set runNext, increments step and builds the next
 * stage. Stages that depend on gameplay are entered by outside calls that set step directly:
 * StartBattle, EndBattle, OpenChest, OpenChest2 and ReturnLobby. The last stage calls
 * GameManager.EndTutorial after three seconds and deactivates this object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITutorialManager : MonoBehaviour
{
    /// <summary>
    /// Image whose alpha is switched between 0 and 128 to undim and dim the screen; it stays active
    /// from StartTutorial until stage 14 finishes.
    /// </summary>
    [SerializeField]
    private GameObject Blocker;
    /// <summary>
    /// The button or clone being taught is parented under this object for the length of its stage.
    /// </summary>
    [SerializeField]
    private GameObject ButtonParent;
    /// <summary>
    /// Marks the taught button in every stage that shows an arrow except stage 13, which uses
    /// Arrow02.
    /// </summary>
    [SerializeField]
    private GameObject Arrow01;
    [SerializeField]
    private GameObject Arrow02;
    [SerializeField]
    private GameObject Description;
    [SerializeField]
    private Text DescText;
    [SerializeField]
    private GameObject ButtonBattle;
    /// <summary>
    /// Supplies the round item that stages 2 and 10 clone.
    /// </summary>
    [SerializeField]
    private UIScrollView_WorldTourRound WorldTourRound;
    [SerializeField]
    private GameObject ButtonCharacterSelect;
    [SerializeField]
    private GameObject ButtonUpgrade;
    [SerializeField]
    private GameObject ButtonSkillEquip;
    [SerializeField]
    private GameObject ButtonPlay;
    /// <summary>
    /// Taught in stage 5 while the game is paused; its raycastTarget is switched on there and off
    /// again in stage 6.
    /// </summary>
    [SerializeField]
    private GameObject ButtonAttack;
    /// <summary>
    /// Moved out in stage 6 without a tutorial listener and put back in stage 7.
    /// </summary>
    [SerializeField]
    private GameObject ButtonAttack2;
    /// <summary>
    /// The chest buttons themselves are only copied; the clones made in stages 8 and 9 take the
    /// click.
    /// </summary>
    [SerializeField]
    private GameObject ButtonOpenChest;
    [SerializeField]
    private GameObject ButtonOpenChest2;
    [SerializeField]
    private GameObject ButtonBack;
    /// <summary>
    /// Language keys read as DescCode[step - 1]. Stages 1–5 and 8–14 read it, so it needs at least
    /// 14 entries; indexes 5 and 6 are never read.
    /// </summary>
    [SerializeField]
    private int[] DescCode;

    /// <summary>
    /// Button of the current stage, original or clone; set to null once a clone has been destroyed.
    /// </summary>
    private Button currentSelectButton = null;
    /// <summary>
    /// TransformParent and SiblingIndex form a single saved slot for where the moved button came
    /// from. Every stage that moves a button overwrites it, so each moved button must be restored
    /// before another stage moves one. Stage 6 saves ButtonAttack2's place and stage 7 reads it
    /// back, so nothing may move a button between EndBattle's predecessor and EndBattle.
    /// </summary>
    private Transform TransformParent;
    private int SiblingIndex;
    /// <summary>
    /// Current stage, 1 to 14; NextStep builds whichever stage it names.
    /// </summary>
    private int step;
    /// <summary>
    /// Set by stages whose click should chain straight into the next stage (1, 2, 3, 5, 10, 11, 12,
    /// 13), and cleared when the click consumes it.
    /// </summary>
    private bool runNext = false;

    /// <summary>
    /// Hides every overlay part until StartTutorial. The object itself stays active because
    /// StartCoroutine, used by most stages, needs an active object.
    /// </summary>
    private void Awake()
    {
        Blocker.SetActive(false);
        Arrow01.SetActive(false);
        Arrow02.SetActive(false);
        Description.SetActive(false);
        gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Blocker is activated here, and only stage 14 deactivates it again.
    /// </summary>
    public void StartTutorial()
    {
        step = 1;
        gameObject.SetActive(true);
        Blocker.SetActive(true);
        NextStep();
    }

    /// <summary>
    /// Jumps to stage 5 whatever the current stage is.
    /// </summary>
    public void StartBattle()
    {
        step = 5;
        NextStep();
    }

    /// <summary>
    /// Returns false only while step is 4, which lasts from the play-button stage until
    /// StartBattle. Any other value, including 0 before the tutorial has started, gives true.
    /// </summary>
    public bool IsAttackTutorialFinish()
    {
        if (step == 4)
            return false;

        return true;
    }

    /// <summary>
    /// Stage 7 only returns ButtonAttack2 to its saved place; nothing further happens until
    /// OpenChest.
    /// </summary>
    public void EndBattle()
    {
        step = 7;
        NextStep();
    }

    /// <summary>
    /// Shows stage 8. Its click does not chain, so OpenChest2 has to be called for stage 9.
    /// </summary>
    public void OpenChest()
    {
        step = 8;
        NextStep();
    }

    public void OpenChest2()
    {
        step = 9;
        NextStep();
    }

    /// <summary>
    /// Stage 10 chains through stages 11–14 by clicks alone.
    /// </summary>
    public void ReturnLobby()
    {
        step = 10;
        NextStep();
    }

    /// <summary>
    /// The prompting stages share one pattern. The blocker is undimmed, then after a one-second
    /// WaitStep the hint is shown, the screen is dimmed again, and the button is moved or cloned,
    /// given the listener and marked with an arrow. Stages 5, 6, 7 and 14 differ from this.
    /// </summary>
    private void NextStep()
    {
        if (step == 1)
        {
            // Color32 is a struct, so the copy is edited and written back. The lambda captures c
            // and later sets only its alpha, keeping the RGB values read here.
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            // The lambda reads the step field when it runs, one second later, and not when it is
            // scheduled. If an outside call changes step during the wait, the hint for the new
            // step is looked up.
            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                // 128 of 255 makes the blocker about half opaque.
                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                // The original place is saved before reparenting so that OnClickButtonCallback can
                // restore it.
                SiblingIndex = ButtonBattle.transform.GetSiblingIndex();
                TransformParent = ButtonBattle.transform.parent;
                ButtonBattle.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonBattle.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                // Clicking the battle button advances to stage 2.
                runNext = true;
            }, 1.0f));
        }
        else if (step == 2)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                // Stage 2 leaves the real round item in place and puts a clone at its world
                // position. The clone is filled from WorldTourList[1], marked selected and scaled
                // to 0.8, and OnClickButtonCallback destroys it.
                GameObject enableRound = WorldTourRound.GetStartEnableRound();
                GameObject newRound = GameObject.Instantiate(enableRound);
                TableWorldTourInfo data = MonoBehaviourSingleton<TableManager>.instance.WorldTourList[1];
                newRound.GetComponent<UIScrollItem_WorldTourRound>().InitItem(data);
                newRound.GetComponent<UIScrollItem_WorldTourRound>().SetSelect(true);
                newRound.transform.SetParent(ButtonParent.transform);
                newRound.transform.position = enableRound.transform.position;
                newRound.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                currentSelectButton = newRound.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 3)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                SiblingIndex = ButtonCharacterSelect.transform.GetSiblingIndex();
                TransformParent = ButtonCharacterSelect.transform.parent;
                ButtonCharacterSelect.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonCharacterSelect.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 4)
        {
            // Stage 4 never sets runNext. Its click restores ButtonPlay and undims the screen, and
            // the tutorial then waits for StartBattle.
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                SiblingIndex = ButtonPlay.transform.GetSiblingIndex();
                TransformParent = ButtonPlay.transform.parent;
                ButtonPlay.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonPlay.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

            }, 1.0f));
        }
        else if (step == 5)
        {
            // Stage 5 builds at once with no WaitStep. A WaitForSeconds started after timeScale is
            // set to 0 would not finish.
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            Description.SetActive(true);

            LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (info != null)
            {
                DescText.text = info.Text;
                DescText.fontSize = info.FontSize;
            }
            else
            {
                DescText.text = "no data";
            }

            c.a = 128;
            Blocker.GetComponent<Image>().color = c;

            SiblingIndex = ButtonAttack.transform.GetSiblingIndex();
            TransformParent = ButtonAttack.transform.parent;
            ButtonAttack.transform.SetParent(ButtonParent.transform);
            currentSelectButton = ButtonAttack.GetComponent<Button>();
            // The attack button is made to take raycasts for this stage; stage 6 turns this off
            // again.
            ButtonAttack.GetComponent<Image>().raycastTarget = true;
            currentSelectButton.onClick.AddListener(OnClickButtonCallback);
            Arrow01.SetActive(true);
            Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

            runNext = true;

            // Pauses scaled-time gameplay until the attack click leads to stage 6, which restores
            // a timeScale of 1.
            Time.timeScale = 0.0f;
        }
        else if (step == 6)
        {
            // Stage 6 runs from the attack click. It shows no hint and no arrow, and it undims the
            // screen.
            ButtonAttack.GetComponent<Image>().raycastTarget = false;
            Time.timeScale = 1.0f;
            SiblingIndex = ButtonAttack2.transform.GetSiblingIndex();
            TransformParent = ButtonAttack2.transform.parent;
            ButtonAttack2.transform.SetParent(ButtonParent.transform);
            // No tutorial listener is added, so clicks on ButtonAttack2 never reach
            // OnClickButtonCallback; this stage only ends through EndBattle.
            currentSelectButton = ButtonAttack2.GetComponent<Button>();
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;
        }
        else if (step == 7)
        {
            // Uses the parent and index saved in stage 6.
            ButtonAttack2.gameObject.transform.SetParent(TransformParent);
            ButtonAttack2.gameObject.transform.SetSiblingIndex(SiblingIndex);
        }
        else if (step == 8)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                // Stage 8 clones the chest button, copying its world position and local scale. The
                // clone is destroyed on click.
                GameObject newOpenChestButton = GameObject.Instantiate(ButtonOpenChest);
                newOpenChestButton.transform.SetParent(ButtonParent.transform);
                newOpenChestButton.transform.position = ButtonOpenChest.transform.position;
                newOpenChestButton.transform.localScale = ButtonOpenChest.transform.localScale;

                currentSelectButton = newOpenChestButton.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

            }, 1.0f));
        }
        else if (step == 9)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                // Stage 9 has the same clone-and-destroy handling as stage 8, but uses
                // ButtonOpenChest2.
                GameObject newOpenChestButton = GameObject.Instantiate(ButtonOpenChest2);
                newOpenChestButton.transform.SetParent(ButtonParent.transform);
                newOpenChestButton.transform.position = ButtonOpenChest2.transform.position;
                newOpenChestButton.transform.localScale = ButtonOpenChest2.transform.localScale;

                currentSelectButton = newOpenChestButton.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);

                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

            }, 1.0f));
        }
        else if (step == 10)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                GameObject enableRound = WorldTourRound.GetStartEnableRound();
                GameObject newRound = GameObject.Instantiate(enableRound);
                // Same as stage 2 but with WorldTourList[2].
                TableWorldTourInfo data = MonoBehaviourSingleton<TableManager>.instance.WorldTourList[2];
                newRound.GetComponent<UIScrollItem_WorldTourRound>().InitItem(data);
                newRound.GetComponent<UIScrollItem_WorldTourRound>().SetSelect(true);
                newRound.transform.SetParent(ButtonParent.transform);
                newRound.transform.position = enableRound.transform.position;
                newRound.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                currentSelectButton = newRound.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 11)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                SiblingIndex = ButtonUpgrade.transform.GetSiblingIndex();
                TransformParent = ButtonUpgrade.transform.parent;
                ButtonUpgrade.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonUpgrade.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 12)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                SiblingIndex = ButtonSkillEquip.transform.GetSiblingIndex();
                TransformParent = ButtonSkillEquip.transform.parent;
                ButtonSkillEquip.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonSkillEquip.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                Arrow01.SetActive(true);
                Arrow01.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 13)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(true);

                LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
                if (info != null)
                {
                    DescText.text = info.Text;
                    DescText.fontSize = info.FontSize;
                }
                else
                {
                    DescText.text = "no data";
                }

                c.a = 128;
                Blocker.GetComponent<Image>().color = c;

                SiblingIndex = ButtonBack.transform.GetSiblingIndex();
                TransformParent = ButtonBack.transform.parent;
                ButtonBack.transform.SetParent(ButtonParent.transform);
                currentSelectButton = ButtonBack.GetComponent<Button>();
                currentSelectButton.onClick.AddListener(OnClickButtonCallback);
                // Stage 13 is the only stage that points with Arrow02.
                Arrow02.SetActive(true);
                Arrow02.transform.position = currentSelectButton.gameObject.transform.position;

                runNext = true;
            }, 1.0f));
        }
        else if (step == 14)
        {
            // Stage 14 leaves the blocker undimmed and shows its hint at once. It then waits three
            // seconds before tearing the overlay down.
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;

            Description.SetActive(true);
            LanguageInfo info = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(DescCode[step - 1], MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);
            if (info != null)
            {
                DescText.text = info.Text;
                DescText.fontSize = info.FontSize;
            }
            else
            {
                DescText.text = "no data";
            }

            StartCoroutine(WaitStep(() =>
            {
                Description.SetActive(false);
                Blocker.SetActive(false);

                // The manager is told the tutorial is over before this object deactivates itself,
                // because deactivating it would stop this coroutine.
                MonoBehaviourSingleton<GameManager>.instance.EndTutorial();

                gameObject.SetActive(false);

            }, 3.0f));
        }
    }

    /// <summary>
    /// Waits defaultTime seconds of scaled time, then runs next on the main thread. The wait never
    /// completes while Time.timeScale is 0.
    /// </summary>
    IEnumerator WaitStep(System.Action next, float defaultTime = 1.0f)
    {
        yield return new WaitForSeconds(defaultTime);
        next();
    }

    /// <summary>
    /// Handles the click for every stage that added the listener. It hides the hint and arrows,
    /// returns or destroys the button, applies per-stage side effects, and chains to the next stage
    /// when runNext is set.
    /// </summary>
    private void OnClickButtonCallback()
    {
        Description.SetActive(false);
        Arrow01.SetActive(false);
        Arrow02.SetActive(false);

        // Stages 2, 8, 9 and 10 used clones. Destroying the clone also drops its listener, so
        // RemoveListener is needed only for moved originals.
        if (step == 2 ||
            step == 8 ||
            step == 9 ||
            step == 10)
        {
            DestroyObject(currentSelectButton.gameObject);
            currentSelectButton = null;
        }
        else
        {
            // Returns the original to the parent and index saved by the stage that moved it.
            currentSelectButton.gameObject.transform.SetParent(TransformParent);
            currentSelectButton.gameObject.transform.SetSiblingIndex(SiblingIndex);

            currentSelectButton.onClick.RemoveListener(OnClickButtonCallback);
        }

        // Stages 4, 8 and 9 do not chain, so the screen is undimmed while an outside call is
        // awaited. The blocker object itself stays active.
        if (step == 4 ||
            step == 8 ||
            step == 9)
        {
            Color32 c = Blocker.GetComponent<Image>().color;
            c.a = 0;
            Blocker.GetComponent<Image>().color = c;
        }

        // This check runs after the restore and matches only stage 5's attack button. After a
        // clone is destroyed currentSelectButton is null, so the check is skipped.
        if (currentSelectButton != null && 
            currentSelectButton.gameObject == ButtonAttack)
            MonoBehaviourSingleton<GamePlayManager>.instance.Attack(GamePlayManager.PlayerID.blue);

        // runNext is cleared before NextStep so that a stage which does not set it again stops the
        // chain.
        if (runNext == true)
        {
            runNext = false;
            ++step;
            NextStep();
        }
    }
}
