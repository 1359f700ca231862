/*
 * Fills the world tour panel for a chosen round: reward icon and amount, the reward chest or card,
 * up to three enemy characters and the location name. It then pans the world map so that location
 * sits left of centre and shows a selection marker on it. InitInfo must run first to index the
 * UILocation components, since SetInfo only pans to indexed locations. SetInfo runs directly or
 * through OnMessage, and the pan coroutine's handle is kept so a newer round change cancels it.
 * UpdateWorldTourLocationState separately reports whether progress has reached a new location.
 */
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

    /// <summary>
    /// Handle of the running pan, so SetInfo can stop it before starting another.
    /// </summary>
    Coroutine moveLocationCo = null;

    private void Start() {

    }

    private void Update() {
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so this runs once per panel and each UILocation
    /// must report a distinct index.
    /// </summary>
    public void InitInfo() {
        for (int i = 0; i < LocationList.Length; i++) {
            UILocationList.Add(LocationList[i].GetComponent<UILocation>().GetLocationIndex, LocationList[i].GetComponent<UILocation>());
        }

    }
    public void SetInfo(int selectRound) {

        // A current round above the table's highest round means every round is finished. The
        // enemies are hidden and the rest of the panel is left as it was.
        if(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() > MonoBehaviourSingleton<TableManager>.instance.GetMaxWorldTourRoundNo()) {

            for(int i = 0; i < 3; i++) {
                characterList[i].gameObject.SetActive(false);
            }

            return;
        }

        TableWorldTourInfo roundInfo = MonoBehaviourSingleton<TableManager>.instance.GetWorldTourInfo(selectRound);
        if(roundInfo != null) {
            if(roundInfo.RewardType == GameObjectType.gem) {
                RewardTypeIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.gemIcon;
            } else if(roundInfo.RewardType == GameObjectType.gold) {
                RewardTypeIcon.sprite = MonoBehaviourSingleton<UIConfig>.instance.goldIcon;
            }
            RewardAmount.text = roundInfo.RewardAmount.ToString();

            // The round the player is currently on shows first-clear rewards; any other round
            // shows the Retry columns.
            if(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() == selectRound) {

                if(roundInfo.RewardCardType > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, roundInfo.RewardGoods);

                    // Card types 1, 2 and 3 select the character, weapon and skill card component
                    // on the goods instance. Any other positive value leaves the card without
                    // info.
                    if (roundInfo.RewardCardType == 1) {
                        rewardChestGoods.GetComponent<UICardCharacter>().SetInfo(roundInfo.RewardCardNo);
                    } else if (roundInfo.RewardCardType == 2) {
                        rewardChestGoods.GetComponent<UICardWeapon>().SetInfo(roundInfo.RewardCardNo);
                    } else if (roundInfo.RewardCardType == 3) {
                        rewardChestGoods.GetComponent<UICardSkill>().SetInfo(roundInfo.RewardCardNo);
                    }

                    // Card counts get an "x" prefix, so 3 shows as x3, while chest counts below
                    // are shown bare.
                    RewardChestAmount.text = "x" + roundInfo.RewardCardAmount.ToString();

                } else if(roundInfo.RewardChestNo > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, roundInfo.RewardGoods);
                    RewardChestAmount.text = roundInfo.RewardChestAmount.ToString();
                } else {
                    RewardChest.SetActive(false);
                }
            } else {
                if(roundInfo.RewardCardTypeRetry > 0) {
                    RewardChest.SetActive(true);
                    rewardChestGoods = MonoBehaviourSingleton<UIGoodsList>.instance.SetGoodsItem(RewardChestGoods, roundInfo.RewardGoods);

                    if(roundInfo.RewardCardTypeRetry == 1) {
                        rewardChestGoods.GetComponent<UICardCharacter>().SetInfo(roundInfo.RewardCardNoRetry);
                    } else if(roundInfo.RewardCardTypeRetry == 2) {
                        rewardChestGoods.GetComponent<UICardWeapon>().SetInfo(roundInfo.RewardCardNoRetry);
                    } else if(roundInfo.RewardCardTypeRetry == 3) {
                        rewardChestGoods.GetComponent<UICardSkill>().SetInfo(roundInfo.RewardCardNoRetry);
                    }

                    RewardChestAmount.text = "x" + roundInfo.RewardCardAmountRetry.ToString();
                } else {
                    RewardChest.SetActive(false);
                }
            }

            // Cleared rounds with no reward type hide all enemies. Otherwise each of the three
            // slots shows its enemy only when CharacterNo is positive, so characterList and
            // EnemyInfo both need three entries.
            if (Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() > selectRound) {    // 클리어한 라운드
                if(roundInfo.RewardType == GameObjectType.none) {
                    for(int i = 0; i < 3; i++) {
                        characterList[i].gameObject.SetActive(false);
                    }

                } else {

                    for (int i = 0; i < 3; i ++) {

                        if(roundInfo.EnemyInfo[i].CharacterNo > 0) {
                            characterList[i].gameObject.SetActive(true);
                            characterList[i].SetInfo(roundInfo.EnemyInfo[i]);
                        } else {
                            characterList[i].gameObject.SetActive(false);
                        }
                    }
                }

            } else {
                for(int i = 0; i < 3; i++) {
                    if(roundInfo.EnemyInfo[i].CharacterNo > 0) {
                        characterList[i].gameObject.SetActive(true);
                        characterList[i].SetInfo(roundInfo.EnemyInfo[i]);
                    } else {
                        characterList[i].gameObject.SetActive(false);
                    }
                }
            }

            // The marker stays hidden until MoveLocation finishes and puts it on the new location.
            SelectLocation.gameObject.SetActive(false);

            LanguageInfo locationName = MonoBehaviourSingleton<TableManager>.instance.GetLanguageWord(roundInfo.LocationName, MonoBehaviourSingleton<GameManager>.instance.GetLanguageType);

            if (locationName != null) {
                SelectLocationText.text = locationName.Text;
                SelectLocationText.fontSize = locationName.FontSize;
            } else {
                SelectLocationText.text = "no data";
            }


            // Stopping the earlier pan keeps it from later placing the marker on a location that
            // is no longer selected.
            if (moveLocationCo != null) {
                StopCoroutine(moveLocationCo);
            }

            // Locations missing from the InitInfo index get no pan and no marker.
            if (UILocationList.ContainsKey(roundInfo.Location)) {
                moveLocationCo = StartCoroutine(MoveLocation(UILocationList[roundInfo.Location]));
            }

        }

        
    }
    private IEnumerator MoveLocation(UILocation moveLocation) {

        TweenCurvePosition curve = WorldMap.GetComponent<TweenCurvePosition>();

        // Offset from the location to the world point at viewport (0.3, 0.5), 30 percent across
        // and halfway up the UI camera. Moving the map by it carries the location there.
        Vector3 move = MonoBehaviourSingleton<UIManager>.instance.GetUICamera.ViewportToWorldPoint(new Vector2(0.3f, 0.5f)) - moveLocation.gameObject.transform.position;
        // Zeroing z keeps the map at its depth, so only the on-screen position changes.
        move.z = 0;

        curve.From = WorldMap.transform.position;
        curve.To = WorldMap.transform.position + move;

        curve.Play(true);

        // The tween's duration is taken as the reciprocal of curveSpeed, so a speed of 2 waits 0.5
        // seconds before placing the marker.
        float moveTime = 1 / curve.curveSpeed;

        yield return new WaitForSeconds(moveTime);

        SelectLocation.transform.position = moveLocation.gameObject.transform.position;
        SelectLocation.gameObject.SetActive(true);
    }

    public void OnEnable() {
        SetClearLocation();
    }

    /// <summary>
    /// Only WorldTourRoundChange is handled, with param1 as the round to show.
    /// </summary>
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
            // Progress past the last round already counts as new. Otherwise the result is true
            // only when the current and previous rounds both exist in the table at different
            // locations, as with round 5 at location 2 after round 4 at location 1.
            if (worldMapInfo.ContainsKey(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo()) && worldMapInfo.ContainsKey(Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() - 1)) {
                TableWorldTourInfo currentInfo = worldMapInfo[Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo()];
                TableWorldTourInfo prevInfo = worldMapInfo[Immortal<UserDataManager>.instance.GetCurrentWorldTourRoundNo() - 1];

                if (currentInfo.Location != prevInfo.Location) {
                    isNewLocation = true;
                    int newLocation = prevInfo.Location;
                }
            }
        }

        return isNewLocation;
        

    }

    public void SetClearLocation() {
    }


}
