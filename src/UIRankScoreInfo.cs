/*
 * Fills the rank score panel with the score each mode adds, read from GameConfig and prefixed with
 * a plus sign.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIRankScoreInfo : MonoBehaviour {
    [SerializeField] Text BattleModeScore;
    [SerializeField] Text WorldBattleModeScore;
    [SerializeField] GameObject TagMatchScore;
    List<Text> tagMatchScoreList = new List<Text>();

    void Awake()
    {
        // init text_list
        // TagMatchScore
        for(int i=0;i<TagMatchScore.transform.childCount; ++i)
        {
            // Each child of TagMatchScore is a row whose second child holds its Text, so every row
            // needs at least two children.
            tagMatchScoreList.Add(TagMatchScore.transform.GetChild(i).GetChild(1).gameObject.GetComponent<Text>());
        }
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetInfo()
    {
        BattleModeScore.text = "+" + MonoBehaviourSingleton<GameConfig>.instance.GetRankScore(GameManager.GameMode.Mode_Battle, 0).ToString();
        WorldBattleModeScore.text = "+" + MonoBehaviourSingleton<GameConfig>.instance.GetRankScore(GameManager.GameMode.Mode_WorldTour, 0).ToString();
        for(int i = 0; i < tagMatchScoreList.Count; i++)
        {
            // Row i asks for the score with i + 2 as the second argument, so with three rows the
            // arguments are 2, 3 and 4; the other modes pass 0.
            tagMatchScoreList[i].text = "+" + MonoBehaviourSingleton<GameConfig>.instance.GetRankScore
            (GameManager.GameMode.Mode_TagMatch, i + 2).ToString(); // 2인 - 4인 
            
        }

    }
}
