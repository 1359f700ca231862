using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILeftWorldTour : MonoBehaviour {

    [SerializeField]
    GameObject WorldMap;
    [SerializeField]
    GameObject[] LocationList;
    [SerializeField]
    GameObject SelectLocation;
    [SerializeField]
    Text SelectLocationText;

    [SerializeField]
    Image RewardTypeIcon;
    [SerializeField]
    Text RewardAmount;

    [SerializeField]
    GameObject RewardChest;
    [SerializeField]
    GameObject RewardChestGoods;
    [SerializeField]
    Text RewardChestAmount;

    [SerializeField]
    UIWorldTourCharacter[] characterList;

    private GameObject rewardChestGoods;

    Dictionary<int, UILocation> UILocationList = new Dictionary<int, UILocation>();

    Dictionary<int, int> ClearLocationList = new Dictionary<int, int>();

    Coroutine moveLocationCo = null;

    private void Start() {

    }

    private void Update() {
    }

    public void InitInfo() {
        for (int i = 0; i < LocationList.Length; i++) {
            UILocationList.Add(LocationList[i].GetComponent<UILocation>().GetLocationIndex, LocationList[i].GetComponent<UILocation>());
        }

    }
    public void SetInfo(int selectRound) {

        if(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() > MonoBehaviourSingleton<TableManager>.instance.GetMaxWorldTourRoundNo()) {

            for(int i = 0; i < 3; i++) {
                characterList[i].gameObject.SetActive(false);
            }

            return;
        }

        TableWorldTourInfo RealTimeInfo = MonoBehaviourSingleton<TableManager>.instance.GetWorldTourInfo(selectRound);
        if(RealTimeInfo != null) {
            if(RealTimeInfo.RewardType == GameObjectType.gem) {
                RewardTypeIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
            } else if(RealTimeInfo.RewardType == GameObjectType.gold) {
                RewardTypeIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
            }
            RewardAmount.text = RealTimeInfo.RewardAmount.ToString();

            if(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() == selectRound) {

                if(RealTimeInfo.RewardCardType > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, RealTimeInfo.RewardGoods);

                    if (RealTimeInfo.RewardCardType == 1) {
                        rewardChestGoods.GetComponent<UICardCharacter>().SetInfo(RealTimeInfo.RewardCardNo);
                    } else if (RealTimeInfo.RewardCardType == 2) {
                        rewardChestGoods.GetComponent<UICardWeapon>().SetInfo(RealTimeInfo.RewardCardNo);
                    } else if (RealTimeInfo.RewardCardType == 3) {
                        rewardChestGoods.GetComponent<UICardSkill>().SetInfo(RealTimeInfo.RewardCardNo);
                    }

                    RewardChestAmount.text = "x" + RealTimeInfo.RewardCardAmount.ToString();

                } else if(RealTimeInfo.RewardChestNo > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, RealTimeInfo.RewardGoods);
                    RewardChestAmount.text = RealTimeInfo.RewardChestAmount.ToString();
                } else {
                    RewardChest.SetActive(false);
                }
            } else {
                if(RealTimeInfo.RewardCardTypeRetry > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, RealTimeInfo.RewardGoods);

                    if(RealTimeInfo.RewardCardTypeRetry == 1) {
                        rewardChestGoods.GetComponent<UICardCharacter>().SetInfo(RealTimeInfo.RewardCardNoRetry);
                    } else if(RealTimeInfo.RewardCardTypeRetry == 2) {
                        rewardChestGoods.GetComponent<UICardWeapon>().SetInfo(RealTimeInfo.RewardCardNoRetry);
                    } else if(RealTimeInfo.RewardCardTypeRetry == 3) {
                        rewardChestGoods.GetComponent<UICardSkill>().SetInfo(RealTimeInfo.RewardCardNoRetry);
                    }

                    RewardChestAmount.text = "x" + RealTimeInfo.RewardCardAmountRetry.ToString();
                } else {
                    RewardChest.SetActive(false);
                }
            }

            if (Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() > selectRound) {    // 클리어한 라운드
                if(RealTimeInfo.RewardType == GameObjectType.none) {
                    for(int i = 0; i < 3; i++) {
                        characterList[i].gameObject.SetActive(false);
                    }

                } else {

                    for (int i = 0; i < 3; i ++) {

                        if(RealTimeInfo.EnemyInfo[i].CharacterNo > 0) {
                            characterList[i].gameObject.SetActive(true);
                            characterList[i].SetInfo(RealTimeInfo.EnemyInfo[i]);
                        } else {
                            characterList[i].gameObject.SetActive(false);
                        }
                    }
                }

            } else {
                for(int i = 0; i < 3; i++) {
                    if(RealTimeInfo.EnemyInfo[i].CharacterNo > 0) {
                        characterList[i].gameObject.SetActive(true);
                        characterList[i].SetInfo(RealTimeInfo.EnemyInfo[i]);
                    } else {
                        characterList[i].gameObject.SetActive(false);
                    }
                }
            }

            SelectLocation.gameObject.SetActive(false);

            LanguageInfo SelectText = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(RealTimeInfo.LocationName, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);

            if (SelectText != null) {
                SelectLocationText.text = SelectText.Text;
                SelectLocationText.fontSize = SelectText.FontSize;
            } else {
                SelectLocationText.text = "no data";
            }


            if (moveLocationCo != null) {
                StopCoroutine(moveLocationCo);
            }

            if (UILocationList.ContainsKey(RealTimeInfo.Location)) {
                moveLocationCo = StartCoroutine(MoveLocation(UILocationList[RealTimeInfo.Location]));
            }

        }

        
    }
    private IEnumerator MoveLocation(UILocation moveLocation) {

        TweenCurvePosition curve = WorldMap.GetComponent<TweenCurvePosition>();

        Vector3 move = MonoBehaviourSingleton<UIManager>.instance.GetUICamera.ViewportToWorldPoint(new Vector2(0.3f, 0.5f)) - moveLocation.gameObject.transform.position;
        move.z = 0;

        curve.From = WorldMap.transform.position;
        curve.To = WorldMap.transform.position + move;

        curve.Play(true);

        float moveTime = 1 / curve.curveSpeed;

        yield return new WaitForSeconds(moveTime);

        SelectLocation.transform.position = moveLocation.gameObject.transform.position;
        SelectLocation.gameObject.SetActive(true);
    }

    public void OnEnable() {
        SetClearLocation();
    }

    public void OnMessage(UIMessage message) {
        switch(message.messageID) {
            case UIMessageDefine.WorldTourRoundChange: {
                SetInfo(message.param1);
            }
            break;
        }
    }

    /// <summary>
    /// 해당 로케이션 표시여부 체크
    /// </summary>
    public bool UpdateWorldTourLocationState() {

        Dictionary<int, TableWorldTourInfo> worldMapInfo = MonoBehaviourSingleton<TableManager>.instance.WorldTourList;

        bool isNewLocation = false;
        if (MonoBehaviourSingleton<TableManager>.instance.GetMaxWorldTourRoundNo() < Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo()) {
            isNewLocation = true;
            int newLocation = worldMapInfo[MonoBehaviourSingleton<TableManager>.instance.GetMaxWorldTourRoundNo()].Location;
        } else {
            if (worldMapInfo.ContainsKey(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo()) && worldMapInfo.ContainsKey(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() - 1)) {
                TableWorldTourInfo RealTimeInfo = worldMapInfo[Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo()];
                TableWorldTourInfo prevTimeInfo = worldMapInfo[Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() - 1];

                if (RealTimeInfo.Location != prevTimeInfo.Location) {
                    isNewLocation = true;
                    int newLocation = prevTimeInfo.Location;
                }
            }
        }

        return isNewLocation;
        

    }

    public void SetClearLocation() {
    }


}
