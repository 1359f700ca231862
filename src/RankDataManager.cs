/*
 * Talks to a remote leaderboard service over HTTP POST, using one coroutine per request kind:
 * checking a user key, sending a score, fetching the player's rank, fetching a ranking page,
 * fetching the previous season's rank, fetching the current season number, and renaming a user.
 * Each public Request method starts its coroutine and returns at once, and the result arrives
 * later through an optional callback. Every coroutine posts a form that carries the game code,
 * waits for the reply, splits the body on '&' and reads the first token as a result code, where 1
 * means success. Successful score and rank replies update the cached rank and score fields.
 * Several successful replies also raise a shared flag that marks the cached ranking page as stale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// Requests run as coroutines on this component, so it must stay on an active GameObject until
/// their replies arrive, or the coroutines stop without calling back.
/// </summary>
public class RankDataManager : MonoBehaviourSingleton<RankDataManager>
{
    enum RankServerType
    {
        Server_Test,
        Server_Main
    }
    
    /// <summary>
    /// Sent as the gameCode field of every request, so it selects which game's data the server
    /// works on.
    /// </summary>
    [SerializeField]
    private string GameCode;

  


    [SerializeField]
    private string BoardNamePrev; // 이전 시즌

    /// <summary>
    /// Board name sent with score submissions, rank lookups, ranking pages and renames; only the
    /// previous-season lookup sends BoardNamePrev instead.
    /// </summary>
    [SerializeField]
    private string BoardName;
   

    [SerializeField]
    public float rankRefreshMinTime = 30.0f; // 랭킹 자동갱신 시간 (초)

    [SerializeField]
    private RankServerType serverType;

    // -------------------------------------
    string ServerAddress = "";

    /// <summary>
    /// Holds the rank from before the latest successful score submission or rank lookup, so callers
    /// can compare it with myRank to see how the position moved; like myRank and myScore it starts
    /// at 0.
    /// </summary>
    private int myRankPrev = 0;
    private int myRank = 0;
    private int myScore = 0;
    /// <summary>
    /// Read-only views of the cached values; they stay 0 until a score or rank request succeeds.
    /// </summary>
    public int GetMyRankPrev { get { return myRankPrev; } }
    public int GetMyRank { get { return myRank; } }
    public int GetMyScore { get { return myScore; } }

    /// <summary>
    /// Marks the cached ranking page as stale. Successful score, rank, previous-season and
    /// season-info replies set it, and starting a ranking page request clears it; it starts true,
    /// so the first page counts as needed.
    /// </summary>
    private bool refreshRankListFlag = true;
    /// <summary>
    /// Shared page object reused by every ranking page request; callbacks receive this same
    /// instance, so a later request refills or empties what an earlier caller still holds.
    /// </summary>
    private HighscoreRankInfo rankList = null;
    /// <summary>
    /// Reset to zero each time a ranking page request starts.
    /// </summary>
    private float refreshRankListTime  = 0.0f;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Asks the server whether a user key is known. The callback gets (1, userID) on success,
    /// (code, null) when the server returns another code, and (0, null) on a network error, an
    /// empty reply or a parse failure.
    /// </summary>
    public void RequestCheckUserKey(string userKey, Action<int,string> sendResult = null)
    {
        StartCoroutine(RequestCheckUserKeyWWW(userKey, sendResult));
    }

    /// <summary>
    /// Unlike most requests here, a network error is reported at once as (0, null) and is not
    /// retried.
    /// </summary>
    IEnumerator RequestCheckUserKeyWWW(string userKey, Action<int, string> sendResult)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        form.AddField("userKey", userKey);

        // The URL is ServerAddress followed directly by the endpoint name, with no separator added
        // in between.
        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"checkUserKey"}", form))
        {
            yield return www.SendWebRequest();

            // Only a network-level failure takes this branch; any reply that does arrive, whatever
            // its status, is parsed below.
            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (sendResult != null)
                    sendResult(0, null);
            }
            else
            {
                try
                {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        // The reply is '&'-separated; for example "1&abc" gives result 1 and user
                        // ID "abc".
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            // A non-numeric first token makes int.Parse throw, and the catch below
                            // turns that into a (0, null) callback.
                            int result = int.Parse(token[index++]);
                            if (result == 1)
                            {
                                string userID = token[index++];

                                if (sendResult != null)
                                    sendResult(1, userID);
                            }
                            else
                            {
                                if (sendResult != null)
                                    sendResult(result, null);
                            }
                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(0, null);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(0,null);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestCheckUserKeyWWW Error");
                    if (sendResult != null)
                        sendResult(0, null);
                }

            }
        }
    }

    public void RequestSendScore(string userID, int score, Action<int> sendResult = null)
    {
        // An ID shorter than 14 characters is dropped with no request and no callback, so a caller
        // waiting on sendResult is never called back.
        if (userID.Length < 14)
            return;
        StartCoroutine(RequestSendScoreWWW(userID, score, sendResult));
    }

    /// <summary>
    /// firstTry lets a network error be retried once: the first failure starts a fresh coroutine
    /// with firstTry false, and only the second failure reports 0.
    /// </summary>
    IEnumerator RequestSendScoreWWW(string userID, int score, Action<int> sendResult, bool firstTry = true)
    {
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormDataSection("userID", userID));
        formData.Add(new MultipartFormDataSection("score", score.ToString()));

        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        form.AddField("boardName", BoardName);
        form.AddField("userID", userID);
        form.AddField("score", score.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"sendscore"}", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (firstTry)
                    StartCoroutine(RequestSendScoreWWW(userID, score, sendResult, false));
                else
                {
                    if (sendResult != null)
                        sendResult(0);
                }
            }
            else
            {
                try
                {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            int result = int.Parse(token[index++]);
                            // A result code other than 0 or 1 falls through without any callback.
                            if (result == 0)
                            {
                                if (sendResult != null)
                                    sendResult(0);
                            }
                            else if (result == 1)
                            {
                                // A success carries rank and score, so "1&5&1200" gives rank 5 and
                                // score 1200; a reply with too few tokens throws here and the
                                // catch reports 0.
                                int serverRank = int.Parse(token[index++]);
                                int serverScore = int.Parse(token[index++]);
                                // The old rank moves into myRankPrev before it is overwritten, so
                                // after replies with ranks 8 and then 5, myRankPrev is 8 and
                                // myRank is 5.
                                myRankPrev = myRank;
                                myRank = serverRank;
                                myScore = serverScore;

                                if (sendResult != null)
                                    sendResult(1);

                                // A new score can change the ordering, so the cached page is
                                // marked stale, after the callback has run.
                                refreshRankListFlag = true;
                            }

                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(0);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(0);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestSendScoreWWW Error");
                    if (sendResult != null)
                        sendResult(0);
                }
            }
        }
    }

    /// <summary>
    /// Fetches the player's current rank and score; the callback receives the rank itself on
    /// success and 0 otherwise.
    /// </summary>
    public void RequestGetMyRank(string userID, Action<int> sendResult = null)
    {
        StartCoroutine(RequestGetMyRankWWW(userID, sendResult));
    }

    /// <summary>
    /// Follows the same single-retry and reply rules as score submission, except that a success
    /// passes serverRank to the callback instead of 1.
    /// </summary>
    IEnumerator RequestGetMyRankWWW(string userID, Action<int> sendResult, bool firstTry = true)
    {
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormDataSection($"{"userID="}{userID}"));

        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        form.AddField("boardName", BoardName);
        form.AddField("userID", userID);

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"getmyrank"}", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (firstTry)
                    StartCoroutine(RequestGetMyRankWWW(userID, sendResult, false));
                else
                {
                    if (sendResult != null)
                        sendResult(0);
                }
                     
            }
            else
            {
                try {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            int result = int.Parse(token[index++]);
                            if (result == 0)
                            {
                                if (sendResult != null)
                                    sendResult(0);
                            }
                            else if (result == 1)
                            {
                                int serverRank = int.Parse(token[index++]);
                                int serverScore = int.Parse(token[index++]);
                                myRankPrev = myRank;
                                myRank = serverRank;
                                myScore = serverScore;

                                if (sendResult != null)
                                    sendResult(serverRank);

                                refreshRankListFlag = true;
                            }
                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(0);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(0);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestGetMyRankWWW Error");
                    if (sendResult != null)
                        sendResult(0);
                }

            }
        }
    }

    /// <summary>
    /// Requests one ranking page; page defaults to -1 and is sent as the text "-1". The callback
    /// gets the shared rankList on success and null on any failure.
    /// </summary>
    public void RequestGetRankList(string userID, int page = -1, Action<HighscoreRankInfo> sendResult = null)
    {
        StartCoroutine(RequestGetRankListWWW(page, userID, sendResult));
    }

    /// <summary>
    /// The parameter order differs from the public wrapper: page comes first here.
    /// </summary>
    IEnumerator RequestGetRankListWWW(int page, string userID, Action<HighscoreRankInfo> sendResult, bool firstTry = true)
    {
        // 진행할때만 체크한다.
        refreshRankListFlag = false;
        // The stale flag and this timer are both reset as soon as the request starts, before any
        // reply, and a failed request does not restore them.
        refreshRankListTime = 0.0f;

        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        form.AddField("boardName", BoardName);
        form.AddField("userID", userID);
        form.AddField("page", page.ToString());

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"getrankpage"}", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (firstTry)
                    StartCoroutine(RequestGetRankListWWW(page, userID, sendResult, false));
                else
                {
                    // After a second network failure the shared page is emptied and dropped, so
                    // anyone still holding it sees an empty list.
                    if (rankList != null)
                    {
                        rankList.rankUserList.Clear();
                        rankList = null;
                    }

                    if (sendResult != null)
                        sendResult(null);
                }
                    
            }
            else
            {
                try {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            // A result code other than 0 or 1 neither calls back nor touches
                            // rankList.
                            int result = int.Parse(token[index++]);
                            if (result == 0)
                            {
                                if (rankList != null)
                                {
                                    rankList.rankUserList.Clear();
                                    rankList = null;
                                }

                                if (sendResult != null)
                                    sendResult(null);
                            }
                            else if (result == 1)
                            {
                                // A successful reply reads result, page, page count and entry
                                // count, followed by three tokens for each entry: user key, rank
                                // and score. A page with two entries therefore takes 4 + 6 = 10
                                // tokens.
                                int re_page = int.Parse(token[index++]);
                                int re_pageMax = int.Parse(token[index++]);
                                int re_count = int.Parse(token[index++]);

                                // The object is created once and reused, and later pages overwrite
                                // it in place.
                                if (rankList == null)
                                {
                                    rankList = new HighscoreRankInfo();
                                }

                                rankList.pageCurrent = re_page;
                                rankList.pageMax = re_pageMax;
                                // Old entries are removed before filling, so the list holds only
                                // the entries of this reply.
                                rankList.rankUserList.Clear();
                                
                                // re_count drives the loop; if it is larger than the number of
                                // entries actually sent, token indexing throws and the catch
                                // reports null, and the entries added so far stay in rankList.
                                for (int i=0; i<re_count ; ++i)
                                {
                                    HighscoreRankUserInfo userInfo = new HighscoreRankUserInfo();

                                    // Each user key packs fields by position. Characters 10 and 11
                                    // are the country code, and everything from index 12 on is the
                                    // Base64 text of the UTF-8 name. A key shorter than 12
                                    // characters, or a name part that is not valid Base64, throws
                                    // into the catch.
                                    string fullUserKey = token[index++];
                                    string nameToken = fullUserKey.Substring(12);
                                    string countryToken = fullUserKey.Substring(10, 2);

                                    userInfo.UserKey = fullUserKey;
                                    userInfo.UserName = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(nameToken));
                                    userInfo.CountryCode = countryToken;
                                    userInfo.Rank = int.Parse(token[index++]);
                                    userInfo.Score = int.Parse(token[index++]);

                                    rankList.rankUserList.Add(userInfo);
                                }


                                // The callback gets the shared instance, not a copy.
                                if (sendResult != null)
                                    sendResult(rankList);
                            }

                        }
                        else
                        {
                            if (rankList != null)
                            {
                                rankList.rankUserList.Clear();
                                rankList = null;
                            }

                            if (sendResult != null)
                                sendResult(null);
                        }
                    }
                    else
                    {
                        // An empty body reports null but, unlike the other failure paths, keeps
                        // the previous rankList.
                        if (sendResult != null)
                            sendResult(null);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestGetRankListWWW Error");
                    if (sendResult != null)
                        sendResult(null);
                }
            }
        }
    }

    /// <summary>
    /// Replaces a user ID. The callback receives the server's result code as it is, or 0 after a
    /// second network failure, an empty reply or a parse error.
    /// </summary>
    public void RequestChangeNickName(string userIDPrev, string userIDNew, Action<int> sendResult = null)
    {
        StartCoroutine(RequestChangeNickNameWWW(userIDPrev, userIDNew, sendResult));
    }

    IEnumerator RequestChangeNickNameWWW(string userIDPrev, string userIDNew, Action<int> sendResult, bool firstTry = true)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        form.AddField("boardName", BoardName);
        form.AddField("userIDPrev", userIDPrev);
        form.AddField("userIDNew", userIDNew);

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"changeNickName"}", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (firstTry)
                    StartCoroutine(RequestChangeNickNameWWW(userIDPrev, userIDNew, sendResult, false));
                else
                {
                    if (sendResult != null)
                        sendResult(0);
                }
            }
            else
            {
                try
                {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            // Only the first token is read, and any further tokens are ignored.
                            int result = int.Parse(token[index++]);

                            if (sendResult != null)
                                sendResult(result);
                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(0);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(0);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestChangeNickNameWWW Error");
                    if (sendResult != null)
                        sendResult(0);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the player's rank on the previous season's board; the callback gets (season, rank)
    /// on success and (0, 0) otherwise.
    /// </summary>
    public void RequestGetPrevSeason(string userID, Action<int,int> sendResult = null)
    {
        StartCoroutine(RequestGetPrevSeasonWWW(userID, sendResult));
    }

    IEnumerator RequestGetPrevSeasonWWW(string userID, Action<int,int> sendResult, bool firstTry = true)
    {
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();
        formData.Add(new MultipartFormDataSection($"{"userID="}{userID}"));

        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);
        // Uses the same endpoint as RequestGetMyRank, but against BoardNamePrev, and leaves the
        // cached rank and score fields untouched.
        form.AddField("boardName", BoardNamePrev);
        form.AddField("userID", userID);

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"getmyrank"}", form))
        {
            yield return www.SendWebRequest();

            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);


                if (firstTry)
                    StartCoroutine(RequestGetPrevSeasonWWW(userID, sendResult, false));
                else
                {
                    if (sendResult != null)
                        sendResult(0,0);
                }

            }
            else
            {
                try
                {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            int result = int.Parse(token[index++]);
                            if (result == 0)
                            {
                                if (sendResult != null)
                                    sendResult(0,0);
                            }
                            else if (result == 1)
                            {
                                //last_season+'&' + NEW_RANK
                                int season = int.Parse(token[index++]); 
                                // The reply layout is result, season, rank, so for "1&4&17" the
                                // callback gets season 4 and rank 17.
                                int serverRank = int.Parse(token[index++]);
                                if (sendResult != null)
                                    sendResult(season,serverRank);

                                refreshRankListFlag = true;
                            }
                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(0, 0);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(0, 0);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestGetPrevSeasonWWW Error");
                    if (sendResult != null)
                        sendResult(0, 0);
                }

            }
        }
    }

    /// <summary>
    /// Fetches the current season number; failures report -1 rather than 0.
    /// </summary>
    public void RequestGetSeasonInfo(Action<int> sendResult = null)
    {
        StartCoroutine(RequestGetSeasonInfoWWW(sendResult));
    }

    IEnumerator RequestGetSeasonInfoWWW(Action<int> sendResult, bool firstTry = true)
    {
        WWWForm form = new WWWForm();
        form.AddField("gameCode", GameCode);

        using (UnityWebRequest www = UnityWebRequest.Post($"{ServerAddress}{"getcurrentseasoninfo"}", form))
        {
            yield return www.SendWebRequest();

            // A network error reports -1 at once with no retry, even though the coroutine takes a
            // firstTry flag.
            if (www.isNetworkError)
            {
                Debug.Log("Rank Error " + www.error);

                if (sendResult != null)
                    sendResult(-1);
            }
            else
            {
                try
                {
                    if (www.downloadHandler.text.Length > 0)
                    {
                        string[] token = www.downloadHandler.text.Split('&');
                        if (token.Length != 0)
                        {
                            int index = 0;
                            int result = int.Parse(token[index++]);
                            if (result == 0)
                            {
                                if (sendResult != null)
                                    sendResult(-1);
                            }
                            else if (result == 1)
                            {
               
                                // For example, a reply of "1&3" reports season 3.
                                int currSeason = int.Parse(token[index++]);
                                if (sendResult != null)
                                    sendResult(currSeason);
                                refreshRankListFlag = true;
                            }
                        }
                        else
                        {
                            if (sendResult != null)
                                sendResult(-1);
                        }
                    }
                    else
                    {
                        if (sendResult != null)
                            sendResult(-1);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("RequestGetSeasonInfoWWW Error");
                    if (sendResult != null)
                        sendResult(-1);
                }
            }
        }
    }
}
