/*
 * Keeps one stage object active out of the Stage array. ResetGame picks one at random and
 * SelectStage picks a numbered one; both force the first stage in tutorial state and stop its
 * GameStage. StartGame and EndGame play or stop the selected stage, so one of the two selection
 * calls has to run before them. The bound getters forward the selected stage's edge positions.
 */
using UnityEngine;

public class SC_StageManager : MonoBehaviourSingleton<SC_StageManager>
{

    public GameObject[] Stage;
            // Use this for initialization
            void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }
    int Anim_Idle = 1;
    int Anim_Working;

    GameObject SelectedStage;
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index is a valid Stage slot
    /// whenever the array has at least one entry.
    /// </summary>
    public void ResetGame()
    {
        for(int i= 0; i< Stage.Length; i++)
        {
            Stage[i].SetActive(false);

        }

        int stageIndex = UnityEngine.Random.Range(0, Stage.Length);

        if(MonoBehaviourSingleton<GameManager>.instance.IsTutorialState == true)
        {
            stageIndex = 0;
        }
        SelectedStage = Stage[stageIndex];
        SelectedStage.SetActive(true);

        SelectedStage.GetComponent<GameStage>().Stop();
    }

    public void SelectStage(int stageNo)
    {
        for (int i = 0; i < Stage.Length; i++)
        {
            Stage[i].SetActive(false);

        }

        // stageNo counts from 1 and is clamped to the array: with three stages, 0 gives index 0
        // and 5 gives index 2.
        int stageIndex = stageNo - 1;

        if(stageIndex < 0)
        {
            stageIndex = 0;
        }
        else if (stageIndex >= Stage.Length)
        {
            stageIndex = Stage.Length - 1;
        }


        if (MonoBehaviourSingleton<GameManager>.instance.IsTutorialState == true)
        {
            stageIndex = 0;
        }
        SelectedStage = Stage[stageIndex];
        SelectedStage.SetActive(true);

        SelectedStage.GetComponent<GameStage>().Stop();

    }
    /// <summary>
    /// Anim_Working is left at its default 0 in this class, so Play receives 0.
    /// </summary>
    public void StartGame()
    {
        SelectedStage.GetComponent<GameStage>().Play(Anim_Working);
    }

    public void EndGame()
    {
        SelectedStage.GetComponent<GameStage>().Stop();
    }
    
    //바운드 체크 범위
    public float GetTopPosition()
    {
        // Each of these getters returns 0 until a stage has been selected.
        if(SelectedStage != null)
        return SelectedStage.GetComponent<GameStage>().GetTopPosition();

        return 0;
    }
    public float GetLeftPosition()
    {
        if (SelectedStage != null)
        return SelectedStage.GetComponent<GameStage>().GetLeftPosition();

        return 0;
    }
    public float GetRightPosition()
    {
        if (SelectedStage != null)
        return SelectedStage.GetComponent<GameStage>().GetRightPosition();

        return 0;
    }
    public float GetBottomPosition()
    {
        if (SelectedStage != null)
        return SelectedStage.GetComponent<GameStage>().GetBottomPosition();

        return 0;
    }
}
