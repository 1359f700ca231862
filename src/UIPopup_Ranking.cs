/*
 * Shows the player's own rank row and a paged online ranking. ShowRankData refreshes the own row
 * and asks the server for it again at most once every 20 seconds; when it does ask, it also
 * reloads page 0 of the list. ShowNextPage appends the next page when the scroll view asks for it.
 * itemList is handed to scrollViewRank once by SetRankInfo, and later pages are appended to the
 * same list and redrawn through UpdateRankInfo without passing it again. InitList must run first
 * so the scroll view has the page callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopup_Ranking : UIPopup
{
    [SerializeField] UIScrollItem_RankItem myRankInfo;
    [SerializeField] UIRankScoreInfo rankScoreInfo;
    [SerializeField] UIScrollView_Rank scrollViewRank;
    [SerializeField] GameObject error;
    [SerializeField] GameObject loading;

    private int currentPage = 0;
    private List<HighscoreRankUserInfo> itemList = new List<HighscoreRankUserInfo>();
    /// <summary>
    /// Kept large until the first page response replaces it with the server's pageMax.
    /// </summary>
    private int maxPage = 999999;
    /// <summary>
    /// The realtimeSinceStartup value of the last own-rank request. 0 means none has been sent yet,
    /// which also turns off the 20-second throttle.
    /// </summary>
    private float lastRequestTime = 0;

    // Use this for initialization
    void Awake()
    {
        error.SetActive(false);
        loading.SetActive(false);

    }

    // Use this for initialization
    void Start()
    {
        SetRankPointInfo();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitList()
    {
        scrollViewRank.InitList();
        scrollViewRank.SetPageCallback(ShowPrevPage, ShowNextPage);
    }

    public void ShowRankData()
    {
        //Show My Rank
        HighscoreRankUserInfo myInfo = new HighscoreRankUserInfo();
        myInfo.Rank = MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank;
        myInfo.UserName = Immortal<UserDataManager>.instance.GetNickName();
        myInfo.CountryCode = Immortal<UserDataManager>.instance.GetCountryCode();
        myInfo.Score = MonoBehaviourSingleton<RankDataManager>.instance.GetMyScore;
        // The row is filled from cached values first, so it shows something before the server
        // answers.
        myRankInfo.SetRankInfo(myInfo);
        // Throttle example: with a request sent at 100 s, a call at 115 s returns here (15 < 20)
        // and also skips the list reload. A call at 121 s sends a new request.
        if ((Time.realtimeSinceStartup - lastRequestTime) < 20f && lastRequestTime > 0)
        {
            return;
        }
        else
        {
            MonoBehaviourSingleton<RankDataManager>.instance.RequestGetMyRank(Immortal<UserDataManager>.instance.GetFullUserKey(), (int result) =>
            {
                // The callback ignores result and refills the row from RankDataManager. It then
                // posts MyRankLoad so other UI can react.
                myInfo.Rank = MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank;
                myInfo.UserName = Immortal<UserDataManager>.instance.GetNickName();
                myInfo.CountryCode = Immortal<UserDataManager>.instance.GetCountryCode();
                myInfo.Score = MonoBehaviourSingleton<RankDataManager>.instance.GetMyScore;
                myRankInfo.SetRankInfo(myInfo);
                UIMessage message = new UIMessage();
                message.messageID = UIMessageDefine.MyRankLoad;
                MonoBehaviourSingleton<UIManager>.instance.OnMessage(message);
            });
            // The time is stamped when the request is sent, not when it is answered.
            lastRequestTime = Time.realtimeSinceStartup;
        }


        //Show Page List
        scrollViewRank.gameObject.SetActive(false);
        loading.SetActive(true);
        // The reload starts again from page 0 and drops earlier rows, so repeated calls do not
        // duplicate entries.
        currentPage = 0;
        itemList.Clear();
        MonoBehaviourSingleton<RankDataManager>.instance.RequestGetRankList(Immortal<UserDataManager>.instance.GetFullUserKey(), currentPage,
            (HighscoreRankInfo resultList) =>
            {
                loading.SetActive(false);
                if (resultList != null)
                {
                    // The server's page numbers replace the local ones.
                    currentPage = resultList.pageCurrent;
                    maxPage = resultList.pageMax;
                    scrollViewRank.gameObject.SetActive(true);
                    itemList.AddRange(resultList.rankUserList);
                    scrollViewRank.SetRankInfo(itemList);
                    error.SetActive(false);
                }
                else
                {
                    // A null result shows the error panel and leaves the list hidden.
                    error.SetActive(true);
                }
            });

    }

    private void SetRankPointInfo()
    {
        rankScoreInfo.SetInfo();
    }

    private void ShowPrevPage()
    {
    }

    private void ShowNextPage()
    {
        // Config cap example: with RankingMaxPage 5, page 4 is the last one fetched, because 4 + 1
        // >= 5 stops the call.
        if ((currentPage + 1) >= MonoBehaviourSingleton<GameConfig>.instance.RankingMaxPage)
            return;

        currentPage++;
        // Past the server's last page, the counter is pulled back to pageMax and nothing is
        // fetched.
        if (currentPage > maxPage)
        {
            currentPage = maxPage;
            return;
        }
        if (loading.activeSelf)
            return;
        loading.SetActive(true);
        MonoBehaviourSingleton<RankDataManager>.instance.RequestGetRankList(Immortal<UserDataManager>.instance.GetFullUserKey(), currentPage,
            (HighscoreRankInfo resultList) =>
            {
                loading.SetActive(false);
                if (resultList != null)
                {
                    currentPage = resultList.pageCurrent;
                    maxPage = resultList.pageMax;
                    // Rows are appended after those already shown. A null result only clears the
                    // loading mark; the list stays as it was and no error is shown.
                    itemList.AddRange(resultList.rankUserList);
                    scrollViewRank.UpdateRankInfo();
                }
            });
    }

    public void UpdateMyInfo(string userKey)
    {
        // The cached list is patched only within 20 seconds of the last own-rank request. The
        // first row matching both the player's rank and userKey gets the current nickname, so at
        // most one row changes.
        if ((Time.realtimeSinceStartup - lastRequestTime) < 20f && lastRequestTime > 0)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                if (itemList[i].Rank == MonoBehaviourSingleton<RankDataManager>.instance.GetMyRank && string.Compare(itemList[i].UserKey, userKey) == 0)
                {
                    itemList[i].UserName = Immortal<UserDataManager>.instance.GetNickName();
                    break;
                }
            }
        }

    }
}
